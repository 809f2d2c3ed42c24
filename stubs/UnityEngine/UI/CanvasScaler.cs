// Stand-in for the Unity engine: scales a UI canvas to a reference resolution.
namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        private Vector2 reference = new Vector2(800f, 600f);

        public Vector2 referenceResolution
        {
            get { return reference; }
            set { reference = value; }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            reference = ((CanvasScaler)source).reference;
        }
    }
}
