// Stand-in for the Unity engine: a clip event that calls a method by name on the animator's GameObject.
namespace UnityEngine
{
    public class AnimationEvent
    {
        // Seconds from the start of the state.
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
        public Object objectReferenceParameter;

        public AnimationEvent()
        {
        }

        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }
}
