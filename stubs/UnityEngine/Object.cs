// Stand-in for the Unity engine: the base of every engine object (name, destroyed state, Instantiate, Destroy).
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 1;
        private string objectName;
        private readonly int instanceId;
        internal bool destroyed;

        public Object()
        {
            instanceId = nextId++;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // True while the object exists (not destroyed).
        internal bool IsAlive
        {
            get { return !destroyed; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)Cloner.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            Host.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            Host.DestroyNow(obj);
        }

        // Called when the object is destroyed; engine subclasses tear down their state here.
        internal virtual void OnDestroyInternal()
        {
            destroyed = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        // Identity; a destroyed object also equals null.
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return (objectName ?? "") + " (" + GetType().FullName + ")";
        }
    }
}
