// Stand-in for the Unity engine: the UnityEditor namespace only has to exist for a using directive.
namespace UnityEditor
{
    internal static class EditorNamespacePlaceholder
    {
    }
}
