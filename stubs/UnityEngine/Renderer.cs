// Stand-in for the Unity engine: a renderer; reading material gives this renderer its own copy.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool isEnabled = true;
        private Material shared;
        private bool instanced;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                instanced = false;
            }
        }

        // This renderer's own material instance (made on first read).
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared == null ? new Material() : new Material(shared);
                    shared.name = shared.name + " (Instance)";
                    instanced = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            // Unity returns one entry per material slot; this stub has a single slot, so the array
            // always holds one element.
            get { return new Material[] { material }; }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            Renderer r = (Renderer)source;
            isEnabled = r.isEnabled;
            shared = r.shared;
            instanced = false;
        }
    }
}
