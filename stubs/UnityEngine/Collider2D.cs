// Stand-in for the Unity engine: the base of 2D colliders (an offset from the transform).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            offset = ((Collider2D)source).offset;
        }
    }
}
