/*
 * Takes a snapshot of global game state into a serializable object and writes it back later. Save
 * copies from Game each switch array, the remnant positions and dungeon0Keys. From Inventory it
 * copies the manifestor flag, two equipped items and the bolt and bomb counts, and it adds one
 * RoomSaveData per non-null room in the room manager's grid. LoadData does the reverse: it
 * replaces Game's arrays with fresh copies and matches room entries to live rooms by RoomIndex.
 * Both methods need Game's room manager and area set up, and LoadData needs every saved field to
 * be non-null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


[Serializable]
public class SaveData
{
    public bool[] GlobalSwitches;
    public bool[] AreaSwitches;
    public bool[] BombWallSwitches;
    public bool[] ItemSwitches;

    public bool[] BossSwitches;
    public Vector3[] remenantPositions;

    public bool hasManifestor;
    public int item1;
    public int item2;
    public int bombCounter;
    public int boltCounter;

    public List<RoomSaveData> roomSaveData;

    public int dungeon0Keys;

    //-----SAVING----

    //THIS IS CALLED TO SAVE ALLL GAME INFO
    public void Save()
    {
        // Element-by-element copies into new arrays, so later changes to Game's arrays do not
        // alter the saved data.
        GlobalSwitches = new bool[Game.GlobalSwitches.Length];
        for(int i=0;i<GlobalSwitches.Length;i++)
        {
            GlobalSwitches[i] = Game.GlobalSwitches[i];
        }

        AreaSwitches = new bool[Game.AreaSwitches.Length];
        for(int i=0; i< AreaSwitches.Length;i++)
        {
            AreaSwitches[i] = Game.AreaSwitches[i];
        }

        BombWallSwitches = new bool[Game.BombWallSwitches.Length];
        for (int i = 0; i < BombWallSwitches.Length; i++)
        {
            BombWallSwitches[i] = Game.BombWallSwitches[i];
        }

        ItemSwitches = new bool[Game.ItemSwitches.Length];
        for (int i = 0; i < ItemSwitches.Length; i++)
        {
            ItemSwitches[i] = Game.ItemSwitches[i];
        }

        BossSwitches = new bool[Game.BossSwitches.Length];
        for (int i = 0; i < BossSwitches.Length; i++)
        {
            BossSwitches[i] = Game.BossSwitches[i];
        }

        remenantPositions = new Vector3[Game.remenantPositions.Length];
        for (int i = 0; i < remenantPositions.Length; i++)
        {
            remenantPositions[i] = Game.remenantPositions[i];
        }

        dungeon0Keys = Game.dungeon0Keys;

        hasManifestor = Inventory.hasManafestor;
        // Equipment values are stored as ints, and LoadData casts them back.
        item1 = (int) Inventory.item1;
        item2 = (int) Inventory.item2;
        boltCounter = Inventory.boltCount;
        bombCounter = Inventory.bombCount;

        // A fresh list on each call, so saving again replaces the earlier room entries instead of
        // appending to them.
        roomSaveData = new List<RoomSaveData>();

        // Rows i run over Height and columns j over Width of roomArray. Empty cells are skipped,
        // so the list holds only existing rooms, in row-major order.
        for (int i = 0; i <Game.roomManager.area.Height; i++)
        {
            for (int j = 0; j <Game.roomManager.area.Width; j++)
            {
                Room room = Game.roomManager.roomArray[i, j];

                if (room != null)
                {
                    RoomSaveData newRoomData = new RoomSaveData(room.RoomIndex, room.visited,room.openChest);
                    roomSaveData.Add(newRoomData);
                }
            }
        }
    }

    //---LOADING----

    public void LoadData()
    {
        // Game's arrays are replaced, not filled, so after loading their lengths match the saved
        // arrays even if the current ones differ.
        Game.GlobalSwitches = new bool[GlobalSwitches.Length];
        for (int i = 0; i < GlobalSwitches.Length; i++)
        {
            Game.GlobalSwitches[i] = GlobalSwitches[i];
        }

        Game.AreaSwitches = new bool[AreaSwitches.Length];
        for (int i = 0; i < AreaSwitches.Length; i++)
        {
            Game.AreaSwitches[i] = AreaSwitches[i];
        }

        Game.BombWallSwitches = new bool[BombWallSwitches.Length];
        for (int i = 0; i < BombWallSwitches.Length; i++)
        {
            Game.BombWallSwitches[i] = BombWallSwitches[i];
        }

        Game.ItemSwitches = new bool[ItemSwitches.Length];
        for (int i = 0; i < ItemSwitches.Length; i++)
        {
            Game.ItemSwitches[i] = ItemSwitches[i];
        }

        Game.BossSwitches = new bool[BossSwitches.Length];
        for (int i = 0; i < BossSwitches.Length; i++)
        {
            Game.BossSwitches[i] = BossSwitches[i];
        }

        Game.remenantPositions = new Vector3[remenantPositions.Length];
        for (int i = 0; i < remenantPositions.Length; i++)
        {
            Game.remenantPositions[i] = remenantPositions[i];
        }

        Game.dungeon0Keys = dungeon0Keys;

        Inventory.hasManafestor = hasManifestor;
        Inventory.item1 = (Equipment)item1;
        Inventory.item2 = (Equipment)item2;
        Inventory.boltCount = boltCounter;
        Inventory.bombCount = bombCounter;

        // Each saved entry scans the whole grid and updates every room with a matching RoomIndex,
        // which costs entries × Height × Width checks. Entries with no match are ignored. Rooms
        // with no entry keep their current visited and openChest values, and when two entries
        // share an index the later one wins.
        for(int i=0; i<roomSaveData.Count;i++)
        {
            for (int j = 0; j < Game.roomManager.area.Height; j++)
            {
                for (int k = 0; k < Game.roomManager.area.Width; k++)
                {
                    Room room = Game.roomManager.roomArray[j, k];

                    if (room != null)
                    {
                        if(roomSaveData[i].roomIndex == room.RoomIndex)
                        {
                            room.visited = roomSaveData[i].visited;
                            room.openChest = roomSaveData[i].openChest;
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// One room's saved visited and open-chest flags, keyed by its RoomIndex.
/// </summary>
[Serializable]
public class RoomSaveData
{
    public int roomIndex;
    public bool visited;
    public bool openChest;

    /// <summary>
    /// A public parameterless constructor lets serializers that build the object before filling its
    /// fields, such as XmlSerializer, create instances.
    /// </summary>
    public RoomSaveData(){}

    public RoomSaveData(int Index, bool Visted, bool OpenChest)
    {
        roomIndex = Index;
        visited = Visted;
        openChest = OpenChest;
    }
}
