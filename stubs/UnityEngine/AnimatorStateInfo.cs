// Stand-in for the Unity engine: state information passed to StateMachineBehaviour callbacks (always default).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
