// Stand-in for the Unity engine: a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        // Enabled and on an active, live scene object.
        public bool isActiveAndEnabled
        {
            get { return isEnabled && !destroyed && gameObject != null && gameObject.IsLive; }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            isEnabled = ((Behaviour)source).isEnabled;
        }
    }
}
