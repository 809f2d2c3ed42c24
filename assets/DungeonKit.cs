using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers that build the dungeon's Area and Rooms as a level editor would. Rooms are one screen
/// (2 by 2 grid cells, 18 by 14 tiles); room slots are 8 columns by 5 rows.
/// </summary>
public class DungeonKit
{
    public const int RoomCols = 8;
    public const int RoomRows = 5;

    public Area area;

    public DungeonKit()
    {
        area = ScriptableObject.CreateInstance<Area>();
        area.Init(RoomCols * 2, RoomRows * 2);
        area.name = "Dungeon";
    }

    /// <summary>
    /// The collision code of a value (0 wall, 1 low wall, 2 deep water, 3 pit, 4 cape block) and a
    /// shape (0 full tile).
    /// </summary>
    public static int Code(int value, int shape = 0)
    {
        return value * 14 + shape + 1;
    }

    public const int DoorBlock = 70;
    public const int EnemyBlock = 77;

    /// <summary>
    /// A one-screen room at room slot (row, col), walled all round on floor 0.
    /// </summary>
    public Room Room(int row, int col)
    {
        Room room = ScriptableObject.CreateInstance<Room>();
        room.Init(2, 2);
        room.name = "Room " + row + "," + col;
        room.texture = Blank.Texture(room.Width * 16, room.Height * 16);
        room.eventPathList = new List<PathData>();
        room.eventSceneList = new List<GameObject>();
        room.eventScenePositions = new List<Vector2>();
        Serialized.Set(room.GetCollisionLayer(0), "floorLayer", 4);
        Fill(room, 0, 0, 0, room.Height - 1, room.Width - 1, Code(0));
        Fill(room, 0, 1, 1, room.Height - 2, room.Width - 2, 0);
        area.SetRoom(room, row * 2, col * 2);
        room.RoomIndex = row * RoomCols + col + 1;
        return room;
    }

    /// <summary>
    /// Sets every cell of rows i0..i1 and columns j0..j1 on floor to code.
    /// </summary>
    public void Fill(Room room, int floor, int i0, int j0, int i1, int j1, int code)
    {
        for (int i = i0; i <= i1; i++)
        {
            for (int j = j0; j <= j1; j++)
            {
                room.SetCollision(i, j, floor, code);
            }
        }
    }

    /// <summary>
    /// A two-tile gap in the middle of a side's wall.
    /// </summary>
    public void Door(Room room, Direction side)
    {
        int midRow = room.Height / 2 - 1;
        int midCol = room.Width / 2 - 1;
        if (side == Direction.Left)
            Fill(room, 0, midRow, 0, midRow + 1, 0, 0);
        else if (side == Direction.Right)
            Fill(room, 0, midRow, room.Width - 1, midRow + 1, room.Width - 1, 0);
        else if (side == Direction.Up)
            Fill(room, 0, 0, midCol, 0, midCol + 1, 0);
        else
            Fill(room, 0, room.Height - 1, midCol, room.Height - 1, midCol + 1, 0);
    }

    /// <summary>
    /// Adds collision floor number level, whose tile layers end before layer.
    /// </summary>
    public CollisionLayer AddFloor(Room room, int level, int layer)
    {
        room.AddFloor();
        CollisionLayer floor = room.GetCollisionLayer(room.Floors - 1);
        Serialized.Set(floor, "floorLevel", level);
        Serialized.Set(floor, "floorLayer", layer);
        return floor;
    }

    /// <summary>
    /// An event record at tile (row, col) on floor, added to the room.
    /// </summary>
    public T Event<T>(Room room, string name, int row, int col, int floor) where T : EventData
    {
        T data = ScriptableObject.CreateInstance<T>();
        data.name = name;
        data.position = new Vector2(col, row);
        data.floor = floor;
        room.eventDataList.Add(data);
        return data;
    }

    /// <summary>
    /// An enemy spawn inside a box of tiles (x, y, width, height from the room's top-left).
    /// </summary>
    public EnemySpawn Spawn(Room room, EnemyType type, Rect box, int floor)
    {
        room.spawnBoxList.Add(box);
        EnemySpawn spawn = ScriptableObject.CreateInstance<EnemySpawn>();
        spawn.Init(type);
        spawn.spawnBox = room.spawnBoxList.Count - 1;
        spawn.floor = floor;
        room.enemySpawnList.Add(spawn);
        return spawn;
    }
}
