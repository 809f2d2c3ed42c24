// Stand-in for the Unity engine: how an Animator's time advances.
namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }
}
