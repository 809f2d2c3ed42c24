using UnityEngine;

public static class NewEventPrefabs
{
    public static void Attach(EventList list)
    {
    }
}
