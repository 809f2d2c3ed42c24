// Stand-in for the Unity engine: how an animator condition tests its parameter.
namespace UnityEngine
{
    public enum AnimatorConditionMode
    {
        If,
        IfNot,
        Greater,
        Less,
        Equals,
        NotEqual
    }
}
