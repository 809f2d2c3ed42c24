using UnityEngine;

/// <summary>
/// Room row 0 (slot (0,0) is the crab boss's arena). (0,1) the start room, open to the arena and
/// to the area's top edge, with a pillar, an animated and a special tile; (0,2) deep water and
/// pits, door and enemy blocks; (0,3) two floors, floor 1 turned off by Global switch 0, which
/// also drains the deep water, and a switch that turns Global switch 0 on. (0,1) also opens down
/// to (1,1).
/// </summary>
public static class BaseRooms
{
    public static void Add(DungeonKit kit)
    {
        Room start = kit.Room(0, 1);
        kit.Door(start, Direction.Up);
        kit.Door(start, Direction.Left);
        kit.Door(start, Direction.Right);
        kit.Door(start, Direction.Down);
        kit.Fill(start, 0, 3, 12, 4, 13, DungeonKit.Code(0));
        start.SetAnimatedTile(10, 3, 0, 0, 1, 4, 4);
        start.AddSpecialTile(0.48f, 0.32f, 0, 1, 2);

        Room water = kit.Room(0, 2);
        kit.Door(water, Direction.Left);
        kit.Door(water, Direction.Right);
        kit.Fill(water, 0, 2, 3, 4, 6, DungeonKit.Code(2));
        kit.Fill(water, 0, 9, 11, 10, 12, DungeonKit.Code(3));
        kit.Fill(water, 0, 12, 2, 12, 3, DungeonKit.DoorBlock);
        kit.Fill(water, 0, 12, 14, 12, 15, DungeonKit.EnemyBlock);

        Room floors = kit.Room(0, 3);
        kit.Door(floors, Direction.Left);
        floors.useSwitch = true;
        floors.switchIndex = 0;
        floors.disableDeepWater = true;
        SED_Switch global = kit.Event<SED_Switch>(floors, "Global Switch", 6, 3, 0);
        global.position += new Vector2(0.5f, 0.5f);
        global.switchType = SwitchType.Global;
        global.index = 0;
        kit.Fill(floors, 0, 10, 2, 11, 4, DungeonKit.Code(2));
        CollisionLayer upper = kit.AddFloor(floors, 1, 8);
        upper.floorToggle = true;
        kit.Fill(floors, 1, 2, 10, 6, 15, DungeonKit.Code(0));
        kit.Fill(floors, 1, 3, 11, 5, 14, 0);
    }
}
