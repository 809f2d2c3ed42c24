// Stand-in for the Unity engine: the result of a Physics2D ray; false when nothing was hit.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private Collider2D hitCollider;
        private Vector2 hitPoint;
        private Vector2 hitNormal;
        private float hitDistance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            hitCollider = collider;
            hitPoint = point;
            hitNormal = normal;
            hitDistance = distance;
        }

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Vector2 point
        {
            get { return hitPoint; }
        }

        public Vector2 normal
        {
            get { return hitNormal; }
        }

        public float distance
        {
            get { return hitDistance; }
        }

        public Transform transform
        {
            // Always the collider's transform in this stub; Unity gives the attached Rigidbody2D's
            // transform when there is one.
            get { return hitCollider == null ? null : hitCollider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }
}
