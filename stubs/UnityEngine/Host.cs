// Stand-in for the Unity engine: the host's entry that drives frames (no Unity player exists here).
//
// HOST API (static class UnityEngine.Host)
//   Reset()                      Destroys every scene object at once (no OnDestroy), clears input, time
//                                (Time.time 0, timeScale 1, step 1/60), frameCount, coroutines, pending
//                                destroys and loads, quit, the sound log and the exception list, screen
//                                size (1280x720), and reseeds Random with 0. Prefabs and the scene table
//                                are kept.
//   Step()                       Runs one frame in Unity's order: input edges -> Start for behaviours not
//                                yet started -> Update -> coroutines -> Animator update -> audio ->
//                                LateUpdate -> pending destroys -> pending scene loads (LoadLevelAsync).
//   Run(int frames)              Step() that many times (stops early once quit is set).
//   float step                   Seconds per frame (default 1/60). Time.deltaTime = step * timeScale,
//                                Time.unscaledDeltaTime = step.
//   SetButton(name, held)        Holds or releases a button ("Attack", "Submit", ...). GetButtonDown/Up
//                                are true only in the first frame stepped after the change.
//   SetAxis(name, value)         Sets an axis ("X Axis", "X Dpad", ...); GetAxis/GetAxisRaw return it.
//   ReleaseInput()               Releases every button and zeroes every axis.
//   scenes                       Dictionary<string, Action>: scene name -> builder that creates its objects.
//   LoadScene(name)              Runs a scene builder at once (Application.LoadLevelAsync queues it to the
//                                end of the frame). Objects created meanwhile belong to that scene, so
//                                SceneManager.UnloadScene(name) destroys them. Scenes load additively.
//   bool quit                    Set by Application.Quit().
//   int frameCount               Frames stepped since Reset.
//   Prefab(name)                 A GameObject that is NOT in the running scene: no messages, not found by
//                                tag, not hit by rays, AddComponent sends no Awake. Objects parented
//                                under it are out of the scene too. Object.Instantiate of it (or of one of
//                                its components) gives a scene object and sends Awake to the clones.
//                                new GameObject() is always a scene object.
//   Prefab(name, parent)        A child created directly under parent (a prefab part, never in the scene
//                                meanwhile; create children this way or parent them before AddComponent).
//   SceneObjects                 The live GameObjects of the running scene (active or not).
//   sounds                       Names of the clips started by AudioSource.Play / PlayOneShot.
//   rethrowExceptions            Exceptions thrown by scripts (messages, coroutines, animator callbacks,
//                                events) are logged to stderr and, as in Unity, the frame goes on; set,
//                                they are thrown on.
//
// MESSAGES: Awake when a MonoBehaviour is added to a live (scene, active) object, cloned by Instantiate, or
// its object becomes active; Start once before its first Update (objects made during a frame start next
// frame); Update, LateUpdate; OnDestroy when destroyed (if it had Awake). Private methods are found too.
// Disabled behaviours get no Start/Update/LateUpdate; inactive or prefab objects get nothing. Destroy takes
// effect at the end of the frame, DestroyImmediate at once. Coroutines are resumed after Update: null,
// WaitForSeconds (scaled time), AsyncOperation, a nested IEnumerator or Coroutine; they stop when the
// owner is destroyed or its object goes inactive. ScriptableObject.CreateInstance sends Awake and
// destroying a ScriptableObject sends OnDestroy, as in the engine.
// INSTANTIATE copies like the engine's serialisation: public fields (not [NonSerialized]) and
// [SerializeField] ones of script classes, lists/arrays as new containers, [Serializable] classes deep;
// references into the cloned hierarchy point at the clones; assets and outside objects are shared.
//
// ANIMATOR CONTROLLER BUILDER (data classes, built in C# by assets/)
//   var c = new RuntimeAnimatorController("Player");          // has one layer, "Base Layer"
//   AnimatorState idle = c.AddState("Idle", 0.5f, true, new PB_Move());   // name, length (s), loop, behaviours
//   AnimatorState atk = c.AddState("Attack", 0.3f, false);    // first state added is the default state
//   idle.AddTransition("Attack", false, 0f, AnimatorCondition.If("attack"));  // no exit time: fires when conditions hold
//   atk.AddTransition("Idle", true, 1f);                       // exit time (normalised; 1 = end of the state)
//   atk.AddEvent(0.1f, "PlayerAttack", 2);                      // time (s), method name, int/float/string parameter
//   c.AddAnyStateTransition("Hurt", AnimatorCondition.If("hurt"));        // checked before the state's own
//   AnimatorControllerLayer l = c.AddLayer("Blink"); l.AddState(...); l.defaultState = "...";
//   Conditions: If(p), IfNot(p) (bool or trigger), Greater(p, x), Less(p, x), Equal(p, n), NotEqual(p, n).
//   A transition without exit time needs at least one condition. Triggers are used up by the transition
//   that tests them. Any-state transitions have canTransitionToSelf (default true, as in Unity).
//   animator.runtimeAnimatorController = c;
//   c.AddParameter("enable", true);    // a parameter's default (bool, int or float), set on the first update
//   animator.updateMode = AnimatorUpdateMode.UnscaledTime;   // runs while Time.timeScale is 0 (menus)
// Each frame, on enabled Animators of active scene objects, per layer: (first update: OnStateEnter of the
// default state; a pending Play(name) switches state here) -> time += deltaTime * speed -> events of the
// current state passed this frame -> one transition (any-state first) -> OnStateExit (old) / OnStateEnter
// (new, time 0) -> OnStateUpdate -> events at time 0 of a state just entered. Looping states wrap their
// events around. Each Animator gets its own copy of each state's StateMachineBehaviours. Events call the
// method by name (private too) on every MonoBehaviour of the GameObject, passing the parameter that
// matches the method's single parameter type (int, float, string, AnimationEvent, enum, Object).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Animator> animators = new List<Animator>();
        private static readonly List<AudioSource> audioSources = new List<AudioSource>();
        private static readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();
        private static readonly List<Camera> cameras = new List<Camera>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static bool listsDirty;

        public static float step = 1f / 60f;
        public static bool quit;
        public static int frameCount;
        public static bool rethrowExceptions;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> sounds = new List<string>();
        // The scene whose builder is running (null otherwise).
        internal static string buildingScene;

        public static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                List<GameObject> live = new List<GameObject>();
                foreach (GameObject go in objects)
                {
                    if (go.InScene)
                    {
                        live.Add(go);
                    }
                }
                return live;
            }
        }

        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        // A child object created straight under parent (out of the scene if parent is in a prefab).
        public static GameObject Prefab(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true);
            go.transform.SetParent(parent, false);
            go.isPrefab = false;
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.InScene)
                {
                    MarkDestroyed(go);
                }
            }
            Purge();
            pendingDestroy.Clear();
            Coroutine.Reset();
            Input.Reset();
            Time.Reset();
            Application.Reset();
            step = 1f / 60f;
            quit = false;
            frameCount = 0;
            buildingScene = null;
            sounds.Clear();
            Screen.screenWidth = 1280;
            Screen.screenHeight = 720;
            Random.Seed(0);
        }

        public static void Step()
        {
            frameCount++;
            Input.BeginFrame();
            Time.scaledTotal += Time.deltaTime;
            Time.unscaledTotal += step;

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.started && Runs(mb))
                {
                    if (!mb.awoken)
                    {
                        CallAwake(mb);
                    }
                    if (Runs(mb))
                    {
                        mb.started = true;
                        Messages.Send(mb, "Start");
                    }
                }
            }
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.started && Runs(mb))
                {
                    Messages.Send(mb, "Update");
                }
            }
            Coroutine.ResumeAll();
            foreach (Animator a in animators.ToArray())
            {
                if (!a.destroyed && a.enabled && a.gameObject.IsLive)
                {
                    a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            foreach (AudioSource s in audioSources.ToArray())
            {
                if (!s.destroyed && s.enabled && s.gameObject.IsLive)
                {
                    s.Advance(Time.unscaledDeltaTime);
                }
            }
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.started && Runs(mb))
                {
                    Messages.Send(mb, "LateUpdate");
                }
            }
            ProcessDestroys();
            Application.FinishPendingLoads();
            if (listsDirty)
            {
                Purge();
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; i++)
            {
                Step();
            }
        }

        public static void SetButton(string name, bool held)
        {
            Input.SetButton(name, held);
        }

        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        public static void ReleaseInput()
        {
            Input.Release();
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                throw new ArgumentException("Scene '" + name + "' is not in Host.scenes.");
            }
            Application.LoadLevelNow(name);
        }

        // ---- engine internals ----

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.IsLive;
        }

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
            else if (c is Animator)
            {
                animators.Add((Animator)c);
            }
            else if (c is AudioSource)
            {
                audioSources.Add((AudioSource)c);
            }
            else if (c is BoxCollider2D)
            {
                colliders.Add((BoxCollider2D)c);
            }
            else if (c is Camera)
            {
                cameras.Add((Camera)c);
            }
        }

        internal static List<GameObject> AllObjects()
        {
            return objects;
        }

        internal static List<BoxCollider2D> Colliders()
        {
            return colliders;
        }

        internal static List<Camera> Cameras()
        {
            return cameras;
        }

        internal static void CallAwake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed)
            {
                return;
            }
            mb.awoken = true;
            Messages.Send(mb, "Awake");
        }

        // Awake for the behaviours of a live hierarchy that have not had it, parents first.
        internal static void AwakeHierarchy(GameObject go)
        {
            if (go.destroyed || !go.IsLive)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && go.IsLive)
                {
                    CallAwake(mb);
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                AwakeHierarchy(child.gameObject);
            }
        }

        internal static void ReportException(Exception e)
        {
            Console.Error.WriteLine("Exception in script: " + e);
            if (rethrowExceptions)
            {
                ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        internal static void LogSound(AudioClip clip)
        {
            sounds.Add(clip.name);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // Destroys at once: OnDestroy for behaviours that had Awake, then the objects are gone.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                SendOnDestroy(go);
                if (!go.destroyed)
                {
                    go.transform.DetachFromParent();
                    MarkDestroyed(go);
                }
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Console.Error.WriteLine("Error: Destroying a Transform is not allowed; destroy its GameObject.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    Messages.Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                if (c.gameObject != null)
                {
                    c.gameObject.components.Remove(c);
                }
                listsDirty = true;
                return;
            }
            if (obj is ScriptableObject)
            {
                Messages.Send(obj, "OnDestroy");
            }
            obj.destroyed = true;
        }

        private static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed)
                {
                    Messages.Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                SendOnDestroy(child.gameObject);
            }
        }

        // Marks a GameObject, its components and its children destroyed (no messages).
        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.Children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            listsDirty = true;
        }

        // Drops destroyed entries from the registries.
        private static void Purge()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            animators.RemoveAll(o => o.destroyed);
            audioSources.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            listsDirty = false;
        }
    }
}
