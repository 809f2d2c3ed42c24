// Stand-in for the Unity engine: the UnityEngine.Events namespace only has to exist for a using directive.
namespace UnityEngine.Events
{
    internal static class EventsNamespacePlaceholder
    {
    }
}
