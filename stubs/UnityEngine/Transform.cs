// Stand-in for the Unity engine: position, z rotation and the parent/child hierarchy (no scale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 local;
        private Vector3 localEuler;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 worldPosition;
        private float worldAngle;
        private bool dirty = true;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return local; }
            set
            {
                local = value;
                Invalidate();
            }
        }

        // World position: the parent's position plus the local position turned by the parent's z angle.
        public Vector3 position
        {
            get
            {
                Refresh();
                return worldPosition;
            }
            set
            {
                if (parentTransform == null)
                {
                    local = value;
                }
                else
                {
                    Vector3 p = parentTransform.position;
                    Vector2 r = RotateZ(new Vector2(value.x - p.x, value.y - p.y), -parentTransform.WorldAngleZ);
                    local = new Vector3(r.x, r.y, value.z - p.z);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Unity returns these angles recomputed from the rotation, so -90 reads back as 270. This
        /// stub returns them as set, and the x and y angles never affect world values.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return localEuler; }
            set
            {
                localEuler = value;
                Invalidate();
            }
        }

        // Only the z angle is composed through the parents.
        // Sum of the z angles of this transform and its parents.
        internal float WorldAngleZ
        {
            get
            {
                Refresh();
                return worldAngle;
            }
        }

        // Recomputes the cached world values if this transform or a parent changed.
        private void Refresh()
        {
            if (!dirty)
            {
                return;
            }
            if (parentTransform == null)
            {
                worldPosition = local;
                worldAngle = localEuler.z;
            }
            else
            {
                parentTransform.Refresh();
                Vector3 p = parentTransform.worldPosition;
                Vector2 r = RotateZ(new Vector2(local.x, local.y), parentTransform.worldAngle);
                worldPosition = new Vector3(p.x + r.x, p.y + r.y, p.z + local.z);
                worldAngle = parentTransform.worldAngle + localEuler.z;
            }
            dirty = false;
        }

        // Marks this transform and its descendants for recomputation (a dirty transform's children are dirty).
        private void Invalidate()
        {
            if (dirty)
            {
                return;
            }
            dirty = true;
            foreach (Transform child in children)
            {
                child.Invalidate();
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// A bad index throws the list's ArgumentOutOfRangeException here, unlike Unity, which
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        // With worldPositionStays the world position and z angle are kept; otherwise the local ones.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    throw new InvalidOperationException("A transform cannot be parented under itself.");
                }
            }
            Vector3 world = position;
            float worldZ = WorldAngleZ;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            dirty = false;
            Invalidate();
            if (worldPositionStays)
            {
                position = world;
                float parentZ = newParent == null ? 0f : newParent.WorldAngleZ;
                localEulerAngles = new Vector3(localEuler.x, localEuler.y, worldZ - parentZ);
            }
        }

        // Detaches without touching positions (used when destroying).
        internal void DetachFromParent()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
                dirty = false;
                Invalidate();
            }
        }

        internal List<Transform> Children
        {
            get { return children; }
        }

        // Turns v by the given degrees; multiples of 90 are exact.
        internal static Vector2 RotateZ(Vector2 v, float degrees)
        {
            if (degrees == 0f)
            {
                return v;
            }
            double q = degrees / 90.0;
            if (Math.Abs(q - Math.Round(q)) < 1e-6)
            {
                int k = (int)(((long)Math.Round(q) % 4 + 4) % 4);
                switch (k)
                {
                    case 0: return v;
                    case 1: return new Vector2(-v.y, v.x);
                    case 2: return new Vector2(-v.x, -v.y);
                    default: return new Vector2(v.y, -v.x);
                }
            }
            double rad = degrees * Math.PI / 180.0;
            double c = Math.Cos(rad);
            double s = Math.Sin(rad);
            return new Vector2((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c));
        }
    }
}
