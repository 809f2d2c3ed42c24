using UnityEngine;

public static class ActionRooms
{
    public static void Add(DungeonKit kit)
    {
    }
}
