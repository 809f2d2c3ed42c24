using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Room row 2, the existing event kinds, joined left to right by doorways (Room switches are
/// per room, so each room counts from 1):
/// (2,0) switches: toggle 1 (also writes 2) raises a block and opens the right door, timed 3
/// lowers a block for 2 s; timers: 4 = 1 and 3, latched, which locks the puzzle switch 5 on;
/// 7 = 1 held 1 s longer; 8 = 1 and not 3. The button scene writes 6, which raises a block.
/// (2,1) a chest per item (Item 0-6) and chest 7 shown by switch 1.
/// (2,2) enemy doors on both sides, an enemy-clear switch 1 showing chest Item 8.
/// (2,3) trap statue firing down while toggle 1 is on; bomb wall 0 one tile inside the right doorway.
/// (2,4) plate 1 (player) opens the right door, plate 2 held by a block that toggle 3 lowers,
/// plate 4 under an enemy's spawn, and a row of weight spikes.
/// (2,5) moving blocks: a loop, a back-and-forth and one driven by toggle 1.
/// Doors sit one tile past their doorway, so a scroll into the room leaves the player clear of them.
/// </summary>
public static class EventRooms
{
    public static void Add(DungeonKit kit)
    {
        SwitchRoom(kit);
        ChestRoom(kit);
        EnemyRoom(kit);
        BombRoom(kit);
        WeightRoom(kit);
        PathRoom(kit);
    }

    /// <summary>
    /// A record centred on tile (row, col) of floor 0.
    /// </summary>
    static T At<T>(DungeonKit kit, Room room, string name, int row, int col) where T : EventData
    {
        T data = kit.Event<T>(room, name, row, col, 0);
        data.position += new Vector2(0.5f, 0.5f);
        return data;
    }

    /// <summary>
    /// A record across the doorway DungeonKit.Door cuts on side, facing it.
    /// </summary>
    static T Doorway<T>(DungeonKit kit, Room room, string name, Direction side) where T : EventData
    {
        T data = kit.Event<T>(room, name, 0, 0, 0);
        data.direction = side;
        float midRow = room.Height / 2f;
        float midCol = room.Width / 2f;
        if (side == Direction.Left)
            data.position = new Vector2(0.5f, midRow);
        else if (side == Direction.Right)
            data.position = new Vector2(room.Width - 0.5f, midRow);
        else if (side == Direction.Up)
            data.position = new Vector2(midCol, 0.5f);
        else
            data.position = new Vector2(midCol, room.Height - 0.5f);
        return data;
    }

    static SED_Switch Switch(DungeonKit kit, Room room, string name, int row, int col, int index, bool toggle)
    {
        SED_Switch sw = At<SED_Switch>(kit, room, name, row, col);
        sw.switchType = SwitchType.Room;
        sw.index = index;
        sw.toggle = toggle;
        return sw;
    }

    static SED_Block Block(DungeonKit kit, Room room, string name, int row, int col, int index, bool reverse)
    {
        SED_Block block = At<SED_Block>(kit, room, name, row, col);
        block.switchType = SwitchType.Room;
        block.index = index;
        block.reverse = reverse;
        return block;
    }

    static SED_Timer Timer(DungeonKit kit, Room room, string name, int index, int[] inputs, bool[] inverse)
    {
        SED_Timer timer = At<SED_Timer>(kit, room, name, 1, 1);
        timer.switchType = SwitchType.Room;
        timer.index = index;
        timer.indexList = new List<int>(inputs);
        timer.inverseList = new List<bool>(inverse);
        timer.switchTypeList = new List<SwitchType>();
        foreach (int input in inputs)
        {
            timer.switchTypeList.Add(SwitchType.Room);
        }
        return timer;
    }

    static void SwitchRoom(DungeonKit kit)
    {
        Room room = kit.Room(2, 0);
        kit.Door(room, Direction.Right);
        SED_Switch toggle = Switch(kit, room, "Toggle Switch", 4, 4, 1, true);
        toggle.switchTypeList.Add(SwitchType.Room);
        toggle.indexList.Add(2);
        Block(kit, room, "Toggle Block", 4, 7, 1, false);
        SED_SwitchDoor door = Doorway<SED_SwitchDoor>(kit, room, "Right Door", Direction.Right);
        door.position.x += 1;
        door.switchType = SwitchType.Room;
        door.index = 2;
        SED_Switch timed = Switch(kit, room, "Timed Switch", 9, 4, 3, false);
        timed.useTimer = true;
        timed.duration = 2f;
        Block(kit, room, "Timed Block", 9, 7, 3, true);

        Timer(kit, room, "Puzzle Timer", 4, new[] { 1, 3 }, new[] { false, false }).stayOn = true;
        SED_Switch puzzle = Switch(kit, room, "Puzzle Switch", 4, 12, 5, true);
        puzzle.usePuzzleSwitch = true;
        puzzle.puzzelSwitch = SwitchType.Room;
        puzzle.puzzleIndex = 4;
        SED_Timer hold = Timer(kit, room, "Hold Timer", 7, new[] { 1 }, new[] { false });
        hold.useTimer = true;
        hold.Timer = 1f;
        Timer(kit, room, "Gate Timer", 8, new[] { 1, 3 }, new[] { false, true });

        room.eventSceneList.Add(EventPrefabs.Button());
        room.eventScenePositions.Add(new Vector2(12.5f, 11.5f));
        Block(kit, room, "Button Block", 11, 14, 6, false);
    }

    static void ChestRoom(DungeonKit kit)
    {
        Room room = kit.Room(2, 1);
        kit.Door(room, Direction.Left);
        kit.Door(room, Direction.Right);
        ItemType[] items = { ItemType.Key, ItemType.Heart, ItemType.Bomb, ItemType.Dart, ItemType.Fruit, ItemType.BeetleItem, ItemType.ManifestorItem };
        for (int i = 0; i < items.Length; i++)
        {
            SED_Chest chest = At<SED_Chest>(kit, room, items[i] + " Chest", 3, 2 + 2 * i);
            chest.itemType = items[i];
            chest.index = i;
        }
        SED_Chest hidden = At<SED_Chest>(kit, room, "Hidden Chest", 9, 8);
        hidden.itemType = ItemType.Key;
        hidden.index = 7;
        hidden.useListener = true;
        hidden.listenSwitch = SwitchType.Room;
        hidden.listenIndex = 1;
        Switch(kit, room, "Chest Switch", 9, 4, 1, false);
    }

    static void EnemyRoom(DungeonKit kit)
    {
        Room room = kit.Room(2, 2);
        kit.Door(room, Direction.Left);
        kit.Door(room, Direction.Right);
        Doorway<SED_EnemyDoor>(kit, room, "Left Door", Direction.Left).position.x -= 1;
        Doorway<SED_EnemyDoor>(kit, room, "Right Door", Direction.Right).position.x += 1;
        kit.Spawn(room, EnemyType.MudMaw, new Rect(12, 3, 2, 2), 0);
        SED_Switch clear = Switch(kit, room, "Clear Switch", 2, 2, 1, false);
        clear.switchHitType = SwitchEvent.EnemyClear;
        SED_Chest chest = At<SED_Chest>(kit, room, "Reward Chest", 9, 8);
        chest.itemType = ItemType.Bomb;
        chest.index = 8;
        chest.useListener = true;
        chest.listenSwitch = SwitchType.Room;
        chest.listenIndex = 1;
    }

    static void BombRoom(DungeonKit kit)
    {
        Room room = kit.Room(2, 3);
        kit.Door(room, Direction.Left);
        kit.Door(room, Direction.Right);
        SED_BombWall wall = Doorway<SED_BombWall>(kit, room, "Bomb Wall", Direction.Right);
        wall.position.x -= 1;
        wall.bombWallIndex = 0;
        SED_TrapStatue statue = At<SED_TrapStatue>(kit, room, "Statue", 2, 12);
        statue.facing = Direction.Down;
        statue.fireTime = 1f;
        statue.useSwitch = true;
        statue.switchType = SwitchType.Room;
        statue.index = 1;
        Switch(kit, room, "Statue Switch", 6, 3, 1, true);
    }

    static void WeightRoom(DungeonKit kit)
    {
        Room room = kit.Room(2, 4);
        kit.Door(room, Direction.Left);
        kit.Door(room, Direction.Right);
        At<SED_WeightSwitch>(kit, room, "Player Plate", 7, 4).roomIndex = 1;
        SED_SwitchDoor door = Doorway<SED_SwitchDoor>(kit, room, "Right Door", Direction.Right);
        door.position.x += 1;
        door.switchType = SwitchType.Room;
        door.index = 1;
        At<SED_WeightSwitch>(kit, room, "Block Plate", 3, 12).roomIndex = 2;
        Block(kit, room, "Plate Block", 3, 12, 3, true);
        Switch(kit, room, "Block Switch", 3, 9, 3, true);
        At<SED_WeightSwitch>(kit, room, "Enemy Plate", 10, 13).roomIndex = 4;
        kit.Spawn(room, EnemyType.Mushroom, new Rect(13, 10, 1, 1), 0);
        for (int col = 6; col <= 9; col++)
        {
            At<SED_WeightSpike>(kit, room, "Spike " + col, 10, col);
        }
    }

    /// <summary>
    /// A moving block: a raised block record carried by a path through nodes (tile centres).
    /// </summary>
    static PathData Platform(DungeonKit kit, Room room, string name, bool loop, params Vector2[] nodes)
    {
        PathData path = ScriptableObject.CreateInstance<PathData>();
        path.name = name;
        path.eventData = Block(kit, room, name + " Block", 0, 0, 0, true);
        path.speed = 0.5f;
        path.loop = loop;
        foreach (Vector2 node in nodes)
        {
            path.nodes.Add(node + new Vector2(0.5f, 0.5f));
        }
        room.eventPathList.Add(path);
        return path;
    }

    static void PathRoom(DungeonKit kit)
    {
        Room room = kit.Room(2, 5);
        kit.Door(room, Direction.Left);
        Platform(kit, room, "Loop", true, new Vector2(3, 2), new Vector2(8, 2), new Vector2(8, 4));
        Platform(kit, room, "BackForth", false, new Vector2(3, 8), new Vector2(8, 8));
        PathData driven = Platform(kit, room, "Driven", false, new Vector2(12, 3), new Vector2(12, 9));
        driven.useSwitch = true;
        driven.switchType = SwitchType.Room;
        driven.index = 1;
        Switch(kit, room, "Path Switch", 6, 15, 1, true);
    }
}
