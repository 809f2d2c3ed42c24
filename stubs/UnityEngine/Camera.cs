// Stand-in for the Unity engine: a camera component (nothing is drawn).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active scene object; one tagged "MainCamera" is preferred.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Host.Cameras())
                {
                    if (c.destroyed || !c.enabled || !c.gameObject.IsLive)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }
    }
}
