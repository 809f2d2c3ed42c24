/*
 * Tests the level editing model: the Area grid of rooms, Room tile, layer and collision data, the
 * CopyTile buffer, and SwitchManager's stored switch entries. Room and area tests build
 * ScriptableObjects in memory with the helpers. Switch tests point SwitchContainer.filePath at a
 * fresh temporary file through NewSwitches, set the current scene with InScene, and read the file
 * back with Reloaded. Dispose deletes that file, and since the path and scene are shared statics,
 * this collection runs apart from the others.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Level-editing jobs. Run alone: they set SwitchContainer.filePath and the scene.
[CollectionDefinition("LevelEditing", DisableParallelization = true)]
public class LevelEditingCollection { }

[Collection("LevelEditing")]
public class LevelEditingTests : System.IDisposable
{
    public void Dispose()
    {
        // Only paths holding the lvl_ prefix made by NewSwitches are deleted, so tests that never
        // set up a temporary file leave the path alone.
        if (SwitchContainer.filePath.Contains("lvl_")) File.Delete(SwitchContainer.filePath);
    }

    static Room NewRoom()
    {
        Room r = ScriptableObject.CreateInstance<Room>();
        r.Init(1, 1); // 9 by 7 tiles, cell = i + j * 7
        return r;
    }

    static Area NewArea(int w, int h)
    {
        Area a = ScriptableObject.CreateInstance<Area>();
        a.Init(w, h);
        return a;
    }

    [Fact]
    public void Area_InitSetGetRoom()
    {
        Area a = NewArea(10, 12);
        Room r = NewRoom();
        a.SetRoom(r, 3, 2);
        // A 10 by 12 area has 120 cells. GetRoom(3, 2) and GetRoom(27) return the same room, since
        // 3 + 2 * 12 = 27. Out-of-range cells return null.
        Assert.Equal(120, a.GetLength());
        Assert.Same(r, a.GetRoom(3, 2));
        Assert.Same(r, a.GetRoom(3 + 2 * 12));
        Assert.Null(a.GetRoom(-1, 0));
        Assert.Null(a.GetRoom(120));
    }

    [Fact]
    public void Area_RoomPosition()
    {
        Area a = NewArea(10, 10);
        Room r = NewRoom();
        a.SetRoom(r, 3, 2);
        // The room set at (3, 2) reports its position as (2, 3), with the components swapped.
        Assert.Equal(new Vector2(2, 3), a.RoomPosition(r));
    }

    [Fact]
    public void Area_UpdateRoomIndexAndList()
    {
        Area a = NewArea(10, 10);
        Room r1 = NewRoom(), r2 = NewRoom(), r3 = NewRoom();
        r2.RoomIndex = 7;
        a.SetRoom(r1, 0, 0);
        a.SetRoom(r2, 3, 2);
        a.UpdateRoomIndex();
        a.SetRoom(r3, 9, 9);
        a.UpdateRoomIndex();
        int[] ids = null; string[] names = null;
        a.GetRoomIndexList(ref ids, ref names);
        // Rooms without an index are numbered 1 and then 2, r2 keeps its preset 7, and the list
        // follows grid order.
        Assert.Equal(new[] { 1, 7, 2 }, ids);
        Assert.Equal(new[] { "Room 0, 0", "Room 3, 2", "Room 9, 9" }, names);
    }

    [Fact]
    public void Area_IncWidthAndHeight_KeepCells()
    {
        Area a = NewArea(10, 10);
        Room r = NewRoom();
        a.SetRoom(r, 3, 2);
        a.IncWidth();
        a.IncHeight();
        // Adding a column and a row turns 10 by 10 into 11 by 11, 121 cells, and the room at (3,
        // 2) stays in its cell.
        Assert.Equal(121, a.GetLength());
        Assert.Same(r, a.GetRoom(3, 2));
    }

    [Fact]
    public void Area_DecWidthAndHeight_DestroyDroppedRooms()
    {
        Area a = NewArea(11, 11);
        Room kept = NewRoom(), col = NewRoom(), row = NewRoom();
        a.SetRoom(kept, 3, 2);
        a.SetRoom(col, 0, 10);
        a.SetRoom(row, 10, 0);
        a.DecWidth();
        a.DecHeight();
        Assert.Equal(100, a.GetLength());
        Assert.Same(kept, a.GetRoom(3, 2));
        // The rooms in the dropped column and row are destroyed, and the Unity null check sees
        // that through the test's own references.
        Assert.True(col == null);
        Assert.True(row == null);
    }

    [Fact]
    public void Area_DecStopsAtTen()
    {
        Area a = NewArea(10, 10);
        a.DecWidth();
        a.DecHeight();
        // 10 is the floor: shrinking an area that small changes neither size.
        Assert.Equal((10, 10), (a.Width, a.Height));
    }

    [Fact]
    public void RoomIndex_IsAssignedOnce()
    {
        Room r = NewRoom();
        r.RoomIndex = 4;
        r.RoomIndex = 9;
        // Once RoomIndex has a value, later writes are ignored.
        Assert.Equal(4, r.RoomIndex);
    }

    [Fact]
    public void Room_Init()
    {
        Room r = ScriptableObject.CreateInstance<Room>();
        r.Init(2, 3);
        // Init(2, 3) gives 18 by 21 tiles, 8 layers, 1 floor and no index (-1); the last cell of
        // the top layer starts empty.
        Assert.Equal((18, 21, 8, 1, -1), (r.Width, r.Height, r.Layers, r.Floors, r.RoomIndex));
        Assert.Null(r.GetTile(20, 17, 7));
    }

    [Fact]
    public void Room_GetCopy_IsDeep()
    {
        Room r = NewRoom();
        r.AddLayer();
        r.SetTile(2, 1, 5, 6, 8);
        r.AddSpecialTile(0.16f, 0.32f, 2, 1, 0);
        Room c = r.GetCopy();
        Assert.Equal(9, c.Layers);
        Assert.Equal(6, c.GetTile(2, 1, 8).col);
        // The copy holds its own tile and special tile objects, so erasing a tile in the copy
        // leaves the original's tile in place.
        Assert.NotSame(r.GetTile(2, 1, 8), c.GetTile(2, 1, 8));
        Vector2 at = new Vector2(0.2f, 0.4f);
        // The lookup at (0.2, 0.4) finds the special tile added at (0.16, 0.32).
        Assert.NotSame(r.GetSpecialTile(at, 0), c.GetSpecialTile(at, 0));
        c.EraseTile(2, 1, 8);
        Assert.NotNull(r.GetTile(2, 1, 8));
    }

    [Fact]
    public void Room_GetCopyOfFreshRoom()
    {
        Room c = NewRoom().GetCopy();
        Assert.Equal(8, c.Layers);
        Assert.Equal(0, c.GetTileLayer(0).SpecialListCount);
    }

    [Fact]
    public void Room_Layers()
    {
        Room r = NewRoom();
        TileLayer second = r.GetTileLayer(1);
        TileLayer mine = ScriptableObject.CreateInstance<TileLayer>();
        // 63 is the 9 by 7 cell count of the room.
        mine.Init(63);
        r.AddLayer();
        // After AddLayer there are 9 layers, and SetLayer replaces the one at index 8; deleting
        // layer 0 then moves every later layer down one.
        r.SetLayer(mine, 8);
        r.DeleteLayer(0);
        Assert.Equal(8, r.Layers);
        Assert.Same(second, r.GetTileLayer(0));
        Assert.Same(mine, r.GetTileLayer(7));
        Assert.Null(r.GetTileLayer(8));
    }

    [Fact]
    public void Room_DeleteLayerKeepsFour()
    {
        Room r = NewRoom();
        // Six deletions from 8 layers stop at 4, which is the minimum.
        for (int k = 0; k < 6; k++) r.DeleteLayer(0);
        Assert.Equal(4, r.Layers);
    }

    [Fact]
    public void Room_SetGetEraseTile()
    {
        Room r = NewRoom();
        r.SetTile(2, 1, 5, 6, 3);
        TilePos t = r.GetTile(2, 1, 3);
        Assert.Equal((5, 6), (t.row, t.col));
        Assert.Same(t, r.GetTileLayer(3).GetTile(2 + 1 * 7));
        r.EraseTile(2, 1, 3);
        Assert.Null(r.GetTile(2, 1, 3));
    }

    [Fact]
    public void Room_FillEmptyTilesThenFillTiles()
    {
        Room r = NewRoom();
        for (int i = 0; i < 7; i++) r.SetTile(i, 4, 9, 9, 0); // a wall down column 4
        // The fill spreads from (0, 0) through empty cells only, so it reaches (6, 3) but stops at
        // the wall and never gets to (0, 5).
        r.FillEmptyTiles(0, 0, 1, 1, 0);
        Assert.Equal(1, r.GetTile(6, 3, 0).row);
        Assert.Null(r.GetTile(0, 5, 0));
        // Starting at (3, 2), tiles matching row 1, column 1 become row 2, column 3, while the
        // wall tiles of column 9 are left alone.
        r.FillTiles(3, 2, 1, 1, 2, 3, 0);
        Assert.Equal(3, r.GetTile(6, 0, 0).col);
        Assert.Equal(9, r.GetTile(3, 4, 0).col);
    }

    [Fact]
    public void Room_FillTilesStopsAtEmptyCell()
    {
        Room r = NewRoom();
        r.SetTile(0, 0, 1, 1, 0);
        r.SetTile(0, 1, 1, 1, 0);
        r.FillTiles(0, 0, 1, 1, 2, 2, 0);
        // Spreading through matching tiles only, the fill changes (0, 1) but leaves the empty (1,
        // 0) empty.
        Assert.Equal(2, r.GetTile(0, 1, 0).row);
        Assert.Null(r.GetTile(1, 0, 0));
    }

    [Fact]
    public void Room_SpecialTiles()
    {
        Room r = NewRoom();
        r.GetTileLayer(0).ClearList();
        SpecialTileData late = r.AddSpecialTile(0.32f, 0.16f, 1, 2, 0);
        SpecialTileData early = r.AddSpecialTile(0.16f, 0f, 0, 1, 0);
        // The list is kept in position order, so the tile added second, at the lower position,
        // sits at index 0.
        Assert.Same(early, r.GetTileLayer(0).GetSpecialTile(0));
        Assert.Same(late, r.GetSpecialTile(new Vector2(0.4f, 0.2f), 0));
        Assert.Null(r.GetSpecialTile(new Vector2(0.4f, 0.2f), 1));
        // Removing by point returns the tile it took out, leaving one in the list.
        Assert.Same(late, r.RemoveSpeicalTile(new Vector2(0.4f, 0.2f), 0));
        Assert.Equal(1, r.GetTileLayer(0).SpecialListCount);
        r.GetTileLayer(0).ClearList();
        Assert.Equal(0, r.GetTileLayer(0).SpecialListCount);
    }

    [Fact]
    public void Room_AnimatedTiles()
    {
        Room r = NewRoom();
        r.SetAnimatedTile(16, 32, 2, 1, 0, 12, 4);
        r.SetAnimatedTile(16, 32, 2, 1, 0, 6, 3);
        AnimatedTileData t = r.GetAnimatedTile(16, 32, 0);
        Assert.Equal(1, r.GetTileLayer(0).AnimatedListCount);
        // A second set at the same place replaces the first, so there is one entry, holding the
        // second call's rate 6 and 3 frames.
        Assert.Equal((6, 3, 1), (t.frameRate, t.frames, t.j));
        Assert.Same(t, r.RemoveAnimatedTile(16, 32, 0));
        Assert.Null(r.GetAnimatedTile(16, 32, 0));
    }

    [Fact]
    public void Room_FloorsAndCollision()
    {
        Room r = NewRoom();
        r.AddFloor();
        r.SetCollision(2, 1, 1, 7);
        Assert.Equal(2, r.Floors);
        // Collision is stored per floor: floor 1 holds 7 and floor 0 keeps 0. Deleting floor 0
        // moves floor 1 down and leaves index 1 empty.
        Assert.Equal(0, r.GetCollision(2, 1, 0));
        Assert.Equal(7, r.GetCollisionLayer(1).GetCollision(2 + 1 * 7));
        r.DeleteFloor(0);
        Assert.Equal(7, r.GetCollision(2, 1, 0));
        Assert.Null(r.GetCollisionLayer(1));
    }

    [Fact]
    public void Room_DeleteFloorKeepsOne()
    {
        Room r = NewRoom();
        r.DeleteFloor(0);
        // The last floor cannot be deleted.
        Assert.Equal(1, r.Floors);
    }

    [Fact]
    public void CopyTile_StoresRowAndColumn()
    {
        CopyTile buf = new CopyTile(3, 2);
        TilePos p = ScriptableObject.CreateInstance<TilePos>();
        p.SetPos(4, 5);
        buf.SetTile(1, 2, p);
        buf.SetTile(0, 0, null);
        p.SetPos(0, 0);
        Assert.Equal((3, 2), (buf.Width, buf.Height));
        // SetTile copies the row and column, so resetting p afterwards changes nothing. GetTileX
        // returns the column (5) and GetTileY the row (4).
        Assert.Equal((5, 4), (buf.GetTileX(1, 2), buf.GetTileY(1, 2)));
        Assert.True(buf.IsTileNull(0, 0));
    }

    static SwitchManager NewSwitches()
    {
        // A unique temporary file per test keeps saved switch data from carrying over between
        // tests.
        SwitchContainer.filePath = Path.Combine(Path.GetTempPath(), "lvl_" + System.Guid.NewGuid() + ".xml");
        // Entries take their scene name from the scene loaded when they are added.
        InScene("Dungeon");
        SwitchManager m = new SwitchManager();
        m.LoadData();
        return m;
    }

    static void InScene(string name)
    {
        // An empty loader lets any scene name be made current without building a scene.
        Host.scenes[name] = () => { };
        Host.LoadScene(name);
    }

    static SwitchManager Reloaded()
    {
        // A fresh manager reads the saved file, so its results show what was written to disk.
        SwitchManager m = new SwitchManager();
        m.LoadData();
        return m;
    }

    [Fact]
    public void Switch_AddItemSavesToXml()
    {
        SwitchManager m = NewSwitches();
        m.AddItem(3, "Door", "north door", SwitchType.Room, 2);
        Assert.Contains("SceneName=\"Dungeon\"", File.ReadAllText(SwitchContainer.filePath));
        SwitchData d = Assert.Single(Reloaded().SearchByRoom(3));
        Assert.Equal(("Door", "north door", (int)SwitchType.Room, 2), (d.eventName, d.description, d.switchType, d.index));
    }

    [Fact]
    public void Switch_DeleteItemSaves()
    {
        SwitchManager m = NewSwitches();
        m.AddItem(3, "Door", "", SwitchType.Room, 2);
        // The delete matches without looking at the description, and the removal is saved.
        m.DeleteItem(3, "Door", "other text", SwitchType.Room, 2);
        Assert.Empty(Reloaded().SearchByRoom(3));
    }

    [Fact]
    public void Switch_DeleteItemRemovesFirstMatchInSceneOnly()
    {
        SwitchManager m = NewSwitches();
        InScene("Cave");
        m.AddItem(3, "Door", "cave", SwitchType.Room, 2);
        InScene("Dungeon");
        m.AddItem(3, "Door", "first", SwitchType.Room, 2);
        m.AddItem(3, "Door", "second", SwitchType.Room, 2);
        // Only the current scene's entries are searched and only the first match is removed, so
        // the Cave entry and the second Dungeon entry remain.
        m.DeleteItem(3, "Door", "", SwitchType.Room, 2);
        List<SwitchData> left = m.SearchByType((int)SwitchType.Room);
        Assert.Equal(new[] { "cave", "second" }, left.ConvertAll(d => d.description));
    }

    [Fact]
    public void Switch_UpdateItemInPlaceAndSaved()
    {
        SwitchManager m = NewSwitches();
        m.AddItem(3, "Door", "old", SwitchType.Room, 2);
        SwitchData stored = m.SearchByRoom(3)[0];
        // The stored entry is found by matching the old data without its description and is
        // changed in place, so the earlier reference sees Gate.
        m.UpdateItem(m.CreateData(3, "Door", "", SwitchType.Room, 2), m.CreateData(3, "Gate", "new", SwitchType.Area, 5));
        Assert.Equal("Gate", stored.eventName);
        SwitchData d = Assert.Single(Reloaded().SearchByType((int)SwitchType.Area));
        Assert.Equal(("new", 5), (d.description, d.index));
    }

    [Fact]
    public void Switch_CreateDataDoesNotStore()
    {
        SwitchManager m = NewSwitches();
        SwitchData d = m.CreateData(3, "Door", "x", SwitchType.Item, 1);
        // CreateData stamps the current scene but stores nothing.
        Assert.Equal("Dungeon", d.sceneName);
        Assert.Empty(m.SearchByRoom(3));
    }

    [Fact]
    public void Switch_SearchByRoomInSceneByTypeEverywhere()
    {
        SwitchManager m = NewSwitches();
        m.AddItem(3, "A", "", SwitchType.Item, 0);
        InScene("Cave");
        m.AddItem(3, "B", "", SwitchType.Item, 1);
        m.AddItem(4, "C", "", SwitchType.Boss, 0);
        Assert.Equal("B", Assert.Single(m.SearchByRoom(3)).eventName);
        // SearchByRoom looks only at the current scene, while SearchByType takes in every scene.
        Assert.Equal(2, m.SearchByType((int)SwitchType.Item).Count);
    }

    [Fact]
    public void Switch_GetNextIndexFillsGap()
    {
        SwitchManager m = NewSwitches();
        foreach (int i in new[] { 3, 0, 1 }) m.AddItem(1, "E", "", SwitchType.Global, i);
        // With 0, 1 and 3 taken, the lowest free index is 2; Global needs no room, so null is
        // accepted.
        Assert.Equal(2, m.GetNextIndex(SwitchType.Global, null));
    }

    // Cave: every type index 0 in room 1, Room index 1 in room 2. Dungeon: Area index 1.
    [Theory]
    [InlineData(SwitchType.Global, 1)]
    [InlineData(SwitchType.Area, 0)]
    [InlineData(SwitchType.Room, 1)]
    [InlineData(SwitchType.Item, 1)]
    [InlineData(SwitchType.BombWall, 1)]
    [InlineData(SwitchType.Boss, 1)]
    public void Switch_GetNextIndexPerTypeAndScope(SwitchType type, int expected)
    {
        SwitchManager m = NewSwitches();
        InScene("Cave");
        foreach (SwitchType t in System.Enum.GetValues(typeof(SwitchType))) m.AddItem(1, "E", "", t, 0);
        m.AddItem(2, "E", "", SwitchType.Room, 1);
        InScene("Dungeon");
        m.AddItem(1, "E", "", SwitchType.Area, 1);
        Room room = NewRoom();
        room.RoomIndex = 1;
        // Global, Item, BombWall and Boss count the Cave's index 0, so they answer 1. Room counts
        // room 1's Cave entry but not room 2's, so it also answers 1. Area looks only at the
        // Dungeon, where only 1 is taken, so it answers 0.
        Assert.Equal(expected, m.GetNextIndex(type, room));
    }

    [Fact]
    public void Switch_ResetThenSaveEmptiesFile()
    {
        SwitchManager m = NewSwitches();
        m.AddItem(3, "Door", "", SwitchType.Room, 2);
        // Reset clears the entries only in memory; saving afterwards writes the empty set to the
        // file.
        m.Reset();
        m.SaveData();
        Assert.Empty(Reloaded().SearchByType((int)SwitchType.Room));
    }
}
