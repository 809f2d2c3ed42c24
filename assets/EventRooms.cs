using UnityEngine;

public static class EventRooms
{
    public static void Add(DungeonKit kit)
    {
    }
}
