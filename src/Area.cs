/*
 * Keeps a width-by-height grid of Room assets in one flat array stored column by column, where the
 * slot for row r and column c is r + c * height. GetRoom, SetRoom and the resize methods all use
 * that layout, and resizing rebuilds the array so that the remaining rooms keep their row and
 * column. Init must run first, because every other method reads the rooms array. UpdateRoomIndex
 * hands out numbers from a serialized counter, and GetRoomIndexList collects those numbers with a
 * row, column label for each occupied slot.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Area : ScriptableObject {
    public string name;
    [SerializeField]
    private int width, height;
    /// <summary>
    /// Counter behind UpdateRoomIndex; it is only ever incremented, so a number is not handed out
    /// twice.
    /// </summary>
    [SerializeField]
    private int roomIndex;
    [SerializeField]
    private Room[] rooms;

    public int Width
    {
        get { return this.width; }
    }
    public int Height
    {
        get { return this.height; }
    }

    /// <summary>
    /// Gives each room with a negative RoomIndex the next counter value. The counter is incremented
    /// before it is assigned, so with the counter at 0 the first such room gets 1. Empty slots and
    /// rooms that already have a number are skipped.
    /// </summary>
    public void UpdateRoomIndex()
    {
        for(int i = 0 ; i < rooms.Length; i ++)
        {
			
            if(rooms[i]== null)
            {
                continue;
            }
            if(rooms[i].RoomIndex < 0)
            {
                roomIndex ++;
                rooms[i].RoomIndex = roomIndex;
            }
        }
    }

    /// <summary>
    /// Replaces both arrays with one entry per non-empty slot, in slot order. Slot i maps to row i
    /// % height and column i / height, so with height 10, slot 23 is labelled "Room 3, 2".
    /// </summary>
    public void GetRoomIndexList(ref int[] roomIndexList, ref string[] roomNames)
    {
        List<int> indexList = new List<int>();
        List<string> names = new List<string>();
        for(int i = 0 ; i < rooms.Length; i ++)
        {
            if(rooms[i]!= null)
            {
                indexList.Add(rooms[i].RoomIndex);
                int r = i % height;
                int c = i / height;
                names.Add("Room " + r + ", " + c);
            }
        }

        roomIndexList = new int[indexList.Count];
        roomNames = new string[indexList.Count];
        for(int i = 0; i < indexList.Count; i ++)
        {
            roomIndexList[i] = indexList[i];
            roomNames[i] = names[i];
        }
    }

    public void Init( int Width, int Height )
    {
        width = Width;
        height = Height;
        rooms = new Room[width * height];
        for (int i = 0; i < rooms.Length; i ++)
        {
            rooms[i] = null;
        }
    }

    /// <summary>
    /// Returns (column, row) of the slot holding room, found by reference; with height 10, slot 23
    /// gives (2, 3). A room that is not in the grid also gives Vector2.zero, the same as slot 0.
    /// </summary>
    public Vector2 RoomPosition(Room room)
    {
        for(int i = 0 ; i < rooms.Length; i ++)
        {
            if(room == rooms[i])
            {
                return new Vector2(i / height, i % height);
            }
        }
        return Vector2.zero;
    }

    /// <summary>
    /// i is the row and j the column. Only the flat index is checked against the array length, so
    /// with height 10, (2, 3) reads slot 32.
    /// </summary>
    public Room GetRoom(int i, int j)
    {
        if (i < 0 || j < 0)
        {
            return null;
        }
        int index = i + j * height;
        if (index >= rooms.Length)
        {
            return null;
        }
        return rooms[index];
    }

    public Room GetRoom(int i)
    {
        if(i < 0)
        {
            return null;
        }
        if(i >= rooms.Length)
        {
            return null;
        }
        return rooms[i];
    }

    /// <summary>
    /// Uses the same layout as GetRoom; positions out of range are ignored without error.
    /// </summary>
    public void SetRoom(Room room, int i, int j)
    {
        if (i < 0 || j < 0)
        {
            return;
        }
        int index = i + j * height;
        if (index >= rooms.Length)
        {
            return;
        }
        rooms[index] = room;
    }

    public int GetLength()
    {
        return rooms.Length;
    }

    /// <summary>
    /// Adds an empty column on the right. A column is one contiguous run of height slots, so each
    /// room keeps its flat index in the larger array. width changes only after the copy, because
    /// GetRoom still reads the old layout.
    /// </summary>
    public void IncWidth()
    {
        Room[] newRooms = new Room[(width+1) * height];
        for (int r = 0; r < height; r ++)
        {
            for (int c = 0; c < width; c ++)
            {
                Room room = GetRoom(r, c);
                if (room)
                {
                    newRooms[r + c * height] = room;
                    SetRoom(null, r, c);
                }
            }
        }
        rooms = newRooms;
        width ++;
    }

    /// <summary>
    /// Adds an empty row at the end of every column. Each room moves to r + c * (height + 1); with
    /// height 10, row 2, column 3 moves from slot 32 to slot 35.
    /// </summary>
    public void IncHeight()
    {
        Room[] newRooms = new Room[width * (height + 1)];
        for (int r = 0; r < height; r++)
        {
            for (int c = 0; c < width; c++)
            {
                Room room = GetRoom(r, c);
                if (room)
                {
                    newRooms[r + c + c * height] = room;
                    SetRoom(null, r, c);
                }
            }
        }
        rooms = newRooms;
        height ++;
    }

    /// <summary>
    /// Drops the rightmost column and does nothing once width is 10 or less. Rooms in that column
    /// are destroyed with DestroyImmediate.
    /// </summary>
    public void DecWidth()
    {
        if(width <= 10)
        {
            return;
        }
        Room[] newRooms = new Room[(width - 1) * height];
        for (int r = 0; r < height; r++)
        {
            for (int c = 0; c < width; c++)
            {
                Room room = GetRoom(r, c);
                if (room)
                {
                    if (c == width - 1)
                    {
                        DestroyImmediate(room);
                    }
                    else
                    {
                        newRooms[r + c * height] = room;
                    }
                    SetRoom(null, r, c);
                }
            }
        }
        rooms = newRooms;
        width--;
    }

    /// <summary>
    /// Drops the bottom row, with the same limit of 10. Rooms in that row are destroyed, and the
    /// rest move to r + c * (height - 1); with height 10, slot 32 becomes 29.
    /// </summary>
    public void DecHeight()
    {
        if(height <= 10)
        {
            return;
        }
        int size = width * (height - 1);
        Room[] newRooms = new Room[size];
        for (int r = 0; r < height; r++)
        {
            for (int c = 0; c < width; c++)
            {
                Room room = GetRoom(r, c);
                if (room)
                {
                    if (r == height - 1)
                    {
                        DestroyImmediate(room);
                    }
                    else
                    {
                        newRooms[r - c + c * height] = room;
                    }
                    SetRoom(null, r, c);
                }
            }
        }
        rooms = newRooms;
        height--;
    }
}
