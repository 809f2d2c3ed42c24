// Stand-in for the Unity engine: the base of values a coroutine can yield to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
