// Stand-in for the Unity engine: a box collider hit by Physics2D rays.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        private Vector2 boxSize = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return boxSize; }
            set { boxSize = value; }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            boxSize = ((BoxCollider2D)source).boxSize;
        }

        // The world-space box: position plus offset, turned by the nearest multiple of 90 degrees.
        internal void GetWorldBox(Vector3 p, out float minX, out float minY, out float maxX, out float maxY)
        {
            float angle = transform.WorldAngleZ;
            int quarter = (int)(((long)System.Math.Round(angle / 90.0) % 4 + 4) % 4);
            Vector2 off = Transform.RotateZ(offset, quarter * 90f);
            float w = System.Math.Abs(quarter % 2 == 0 ? boxSize.x : boxSize.y);
            float h = System.Math.Abs(quarter % 2 == 0 ? boxSize.y : boxSize.x);
            float cx = p.x + off.x;
            float cy = p.y + off.y;
            minX = cx - w * 0.5f;
            maxX = cx + w * 0.5f;
            minY = cy - h * 0.5f;
            maxY = cy + h * 0.5f;
        }
    }
}
