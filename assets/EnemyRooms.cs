using UnityEngine;

public static class EnemyRooms
{
    public static void Add(DungeonKit kit)
    {
    }
}
