using UnityEngine;

public static class TrapRooms
{
    public static void Add(DungeonKit kit)
    {
    }
}
