// Stand-in for the Unity engine: the Cinemachine namespace only has to exist for a using directive.
namespace Cinemachine
{
    internal static class CinemachineNamespacePlaceholder
    {
    }
}
