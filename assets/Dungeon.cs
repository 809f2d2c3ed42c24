using UnityEngine;

/// <summary>
/// The dungeon's Area: the crab boss's arena and the base rooms in room row 0, enemies in row 1, existing events in row 2, the
/// other events in row 3, player actions in row 4.
/// </summary>
public static class Dungeon
{
    public static Area Build()
    {
        DungeonKit kit = new DungeonKit();
        BaseRooms.Add(kit);
        EnemyRooms.Add(kit);
        EventRooms.Add(kit);
        TrapRooms.Add(kit);
        ActionRooms.Add(kit);
        kit.area.UpdateRoomIndex();
        return kit.area;
    }
}
