// Stand-in for the Unity engine: a game object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private bool active = true;
        private string objectTag = "Untagged";

        // Set on prefab roots built by the host: such a hierarchy is not in the running scene.
        internal bool isPrefab;

        // The scene (Host.scenes key) that was being built when this object was created, if any.
        internal string sceneName;

        public GameObject()
            : this("New Game Object", false)
        {
        }

        public GameObject(string name)
            : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            sceneName = Host.buildingScene;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            Host.RegisterObject(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            // Any string is kept here; Unity throws when the tag is not defined in the project.
            set { objectTag = value; }
        }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = ownTransform;
                while (t != null)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                    t = t.parent;
                }
                return true;
            }
        }

        // In the running scene: alive and its root is not a prefab.
        internal bool InScene
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                return !ownTransform.root.gameObject.isPrefab;
            }
        }

        // Alive, in the scene and active in the hierarchy: gets messages and is seen by rays.
        internal bool IsLive
        {
            get { return InScene && activeInHierarchy; }
        }

        internal void SetActiveWithoutMessages(bool value)
        {
            active = value;
        }

        // Adds a component without sending Awake (prefabs and clones).
        internal Component AttachWithoutMessages(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Host.RegisterComponent(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                throw new InvalidOperationException("A GameObject already has a Transform.");
            }
            Component c = AttachWithoutMessages(type);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && IsLive)
            {
                // Only Awake is sent here; Unity also sends OnEnable to an enabled behaviour added
                // to an active object.
                Host.CallAwake(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        // This object and its descendants, depth first; inactive ones only if asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(ownTransform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), includeInactive, found);
            }
        }

        // Active scene objects with the tag.
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined in the project gives an empty array in this stub, unlike
            // Unity, which throws a UnityException.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.AllObjects())
            {
                if (go.objectTag == tag && go.IsLive)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
