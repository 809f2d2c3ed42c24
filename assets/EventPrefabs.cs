using UnityEngine;

public static class EventPrefabs
{
    public static void Attach(EventList list)
    {
    }
}
