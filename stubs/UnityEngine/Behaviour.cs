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

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            isEnabled = ((Behaviour)source).isEnabled;
        }
    }
}
