// Stand-in for the Unity engine: a background operation (scene load) a coroutine can wait on.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : 0f; }
        }
    }
}
