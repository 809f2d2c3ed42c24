/*
 * Boots the game scene through TestGame.Boot, which resets the host and the static game state and
 * can place the player in a given room slot and tile. The tests then drive it with TestGame.Run,
 * which plays a number of frames with buttons held or axes set. Each test checks the static state
 * on Game, Inventory, Time and Host, or counts objects in the scene. Saving always goes through
 * the pause menu: Pause, two frames for the menu, one step down on the D-pad, then Submit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share static game state and one save file in the temp directory, so the "Game"
/// collection, which disables parallel runs, keeps one test from overwriting another's state.
/// </summary>
[Collection("Game")]
public class StartGameTests
{
    /// <summary>
    /// Only objects that carry a BoxCollider2D are counted, so objects on the layer without a
    /// collider don't change the result.
    /// </summary>
    private static int CountLayer(int layer)
    {
        return Host.SceneObjects.Count(o => o.layer == layer && o.GetComponent<BoxCollider2D>() != null);
    }

    /// <summary>
    /// A result of 0 means no pause menu is open; 1 means exactly one is, which shows a repeated
    /// Pause key did not open a second menu.
    /// </summary>
    private static int PauseMenus()
    {
        return Host.SceneObjects.Count(o => o.GetComponent<PauseControl>() != null);
    }

    [Fact]
    public void NewGameBootsIntoPlayAtTheStartTile()
    {
        // With roomRow left at -1 the boot uses the default start, which must be area room (0,2),
        // held at roomArray[1,3], with the player at (3.60, -1.20).
        RoomManager rm = TestGame.Boot();
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.NotNull(Camera.main);
        Assert.NotNull(Game.sound);
        Assert.NotNull(rm.menu);
        Assert.Same(rm.area.GetRoom(0, 2), rm.currentRoom);
        Assert.True(rm.currentRoom.visited);
        Assert.Same(rm.currentRoom, rm.roomArray[1, 3]);
        Assert.Equal(3.60f, Game.player.transform.position.x, 2);
        Assert.Equal(-1.20f, Game.player.transform.position.y, 2);
        Assert.Equal(rm.startBoltCount, Inventory.boltCount);
        Assert.Equal(rm.startBombCount, Inventory.bombCount);
        Assert.Contains("Dungeon Loop", Host.sounds);
    }

    [Fact]
    public void SaveFromThePauseMenuThenContinue()
    {
        TestGame.Boot();
        File.Delete(Game.savePath);
        Game.UpdateSwitch(SwitchType.Global, 5, true);
        Game.UpdateSwitch(SwitchType.Item, 2, true);
        Game.dungeon0Keys = 2;
        Inventory.boltCount = 7;
        Inventory.item1 = Equipment.Block;
        // 200 frames of right input walk into the next room, so that room (0,4) is marked visited,
        // and 60 idle frames let the scroll end before Pause is pressed.
        TestGame.Run(200, "X Axis=1");
        TestGame.Run(60);
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        TestGame.Run(1, "Y Dpad=-1");
        TestGame.Run(1);
        TestGame.Run(1, "Submit");
        Assert.True(File.Exists(Game.savePath));

        // continueGame sets Game.loadGame, so this boot reads the file just saved; room (0,6) was
        // never entered and must load unvisited.
        TestGame.Boot(continueGame: true);
        Assert.True(Game.CheckSwitch(SwitchType.Global, 5));
        Assert.True(Game.CheckSwitch(SwitchType.Item, 2));
        Assert.Equal(2, Game.dungeon0Keys);
        Assert.Equal(7, Inventory.boltCount);
        Assert.Equal(Equipment.Block, Inventory.item1);
        Assert.True(Game.roomManager.area.GetRoom(0, 4).visited);
        Assert.False(Game.roomManager.area.GetRoom(0, 6).visited);
    }

    [Fact]
    public void PauseResumesAndQuits()
    {
        TestGame.Boot();
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        Assert.Equal(GameState.Pause, Game.gameState);
        Assert.Equal(0f, Time.timeScale);
        // While timeScale is 0, thirty frames of right input leave x at its start value of 3.60.
        TestGame.Run(30, "X Axis=1");
        Assert.Equal(3.60f, Game.player.transform.position.x, 2);
        TestGame.Run(1, "Submit");
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.Equal(1f, Time.timeScale);

        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        // One step up from the first entry reaches the entry that sets Host.quit, while one step
        // down reaches save.
        TestGame.Run(1, "Y Dpad=1");
        TestGame.Run(1);
        TestGame.Run(1, "Submit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void PauseKeyConfirmsInsideOneMenu()
    {
        TestGame.Boot();
        File.Delete(Game.savePath);
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        // Pressing Pause again confirms the selected entry: on the first entry it resumes and
        // closes the menu; on the save entry it saves and leaves one menu open.
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.Equal(0, PauseMenus());

        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        TestGame.Run(1, "Y Dpad=-1");
        TestGame.Run(1);
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        Assert.True(File.Exists(Game.savePath));
        Assert.Equal(1, PauseMenus());
    }

    [Fact]
    public void PauseOpensNothingDuringAScrollOrInTheItemMenu()
    {
        TestGame.Boot();
        // 165 frames of right input reach the room edge and start a scroll, so the state is
        // Transit; a Pause press then must leave time running.
        TestGame.Run(165, "X Axis=1");
        Assert.Equal(GameState.Transit, Game.gameState);
        TestGame.Run(1, "Pause");
        TestGame.Run(60);
        Assert.Equal(1f, Time.timeScale);

        // Forty frames let the item menu open before Pause is pressed, which must change neither
        // the Menu state nor the count of pause menus.
        TestGame.Run(1, "Menu");
        TestGame.Run(40);
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        Assert.Equal(GameState.Menu, Game.gameState);
        Assert.Equal(0, PauseMenus());
    }

    [Fact]
    public void WalkingMovesTurnsAndStopsAtWalls()
    {
        TestGame.Boot();
        PlayerControl p = Game.player;
        // One frame of D-pad input only turns the player, so x stays at 3.60 to three places; the
        // next two frames move him.
        TestGame.Run(1, "X Dpad=-1");
        Assert.Equal(3.60f, p.transform.position.x, 3);
        TestGame.Run(2, "X Dpad=-1");
        Assert.True(p.transform.position.x < 3.60f);
        // Magic is set below its limit so the test can check that it rises while the player walks.
        p.curMagic = 50;
        TestGame.Run(30, "X Axis=1");
        Assert.True(p.transform.position.x > 3.60f + 0.35f);
        Assert.True(p.curMagic > 50);
        TestGame.Run(20, "Y Dpad=-1");
        Assert.True(p.transform.position.y < -1.3f);

        // Walls: the top wall row ends at y -0.16.
        TestGame.Run(200, "Y Axis=1");
        float top = p.transform.position.y;
        Assert.True(top < -0.16f && top > -0.32f);

        // 8-way moves both axes at once; 4-way keeps one.
        float x = p.transform.position.x, y = p.transform.position.y;
        TestGame.Run(20, "X Axis=1", "Y Axis=-1");
        Assert.Equal(y, p.transform.position.y, 3);
        p.use8Way = true;
        TestGame.Run(20, "X Axis=1", "Y Axis=-1");
        Assert.True(p.transform.position.y < y - 0.1f);
    }

    [Fact]
    public void RoomsChangeAtAnEdgeAndTheAreaEdgeHolds()
    {
        RoomManager rm = TestGame.Boot();
        TestGame.Run(200, "X Axis=1");
        Assert.Same(rm.area.GetRoom(0, 4), rm.currentRoom);
        TestGame.Run(60);
        Assert.Equal(GameState.Play, Game.gameState);
        // After the move into room (0,4) the camera's centre must sit half a screen width past x
        // 5.76.
        Assert.Equal(5.76f + CameraControl.ScreenWidth / 2, Game.camera.transform.position.x, 2);

        // Room slot (0,1), tile row 5, column 8; up input against the area's top edge keeps the
        // room and stops y between -0.24 and -0.18.
        TestGame.Boot(0, 1, 5, 8);
        TestGame.Run(100, "Y Axis=1");
        Assert.Same(Game.roomManager.area.GetRoom(0, 2), Game.roomManager.currentRoom);
        float top = Game.player.transform.position.y;
        Assert.True(top < -0.18f && top > -0.24f);
        TestGame.Run(20, "Y Axis=-1");
        Assert.True(Game.player.transform.position.y < -0.4f);
    }

    [Fact]
    public void StartRoomScrollsDownAndBackUp()
    {
        // Starting at tile row 12, 80 frames down reach area room (2,2) and 80 frames up return to
        // room (0,2).
        RoomManager rm = TestGame.Boot(0, 1, 12, 8);
        TestGame.Run(80, "Y Axis=-1");
        Assert.Same(rm.area.GetRoom(2, 2), rm.currentRoom);
        TestGame.Run(80, "Y Axis=1");
        Assert.Same(rm.area.GetRoom(0, 2), rm.currentRoom);
        Assert.Equal(GameState.Play, Game.gameState);
    }

    [Fact]
    public void RoomBuildMakesCollidersFloorsAndTiles()
    {
        TestGame.Boot(0, 2, 7, 8);
        Assert.Equal(12, CountLayer(Layers.DeepWater));
        Assert.Equal(4, CountLayer(Layers.Pit));
        Assert.Equal(2, CountLayer(Layers.DoorBlock));
        Assert.Equal(2, CountLayer(Layers.EnemyBlock));

        TestGame.Boot(0, 1, 7, 8);
        Assert.Single(Host.SceneObjects, o => o.GetComponent<AnimatedTileObject>() != null);
        Assert.Contains(Host.SceneObjects, o => o.transform.parent != null && o.transform.parent.gameObject.name == "Depth Tiles");

        TestGame.Boot(0, 3, 7, 4);
        // The wall count is taken with the switch off. Global switch 0 is then set, and walking
        // out left and back rebuilds the room with no deep water colliders and fewer walls.
        int both = CountLayer(Layers.Wall);
        Assert.Equal(6, CountLayer(Layers.DeepWater));
        Game.UpdateSwitch(SwitchType.Global, 0, true);
        Room left = Game.roomManager.FindAdjRoom(Direction.Left, 0);
        left.eventDataList.Add(ScriptableObject.CreateInstance<PathData>());
        TestGame.Run(200, "X Axis=-1");
        Assert.Same(left, Game.roomManager.currentRoom);
        TestGame.Run(200, "X Axis=1");
        Assert.Equal(0, CountLayer(Layers.DeepWater));
        Assert.True(CountLayer(Layers.Wall) < both);
    }

    [Fact]
    public void GlobalSwitchTurnsTheFloorsRoomOffAndIsSaved()
    {
        // From tile (6,2), one frame of right input and then Attack must set global switch 0
        // within 20 frames.
        TestGame.Boot(0, 3, 6, 2);
        File.Delete(Game.savePath);
        int both = CountLayer(Layers.Wall);
        TestGame.Run(1, "X Axis=1");
        TestGame.Run(1, "Attack");
        TestGame.Run(20);
        Assert.True(Game.CheckSwitch(SwitchType.Global, 0));
        TestGame.Run(120, "X Axis=-1");
        TestGame.Run(120, "X Axis=1");
        Assert.Equal(0, CountLayer(Layers.DeepWater));
        Assert.True(CountLayer(Layers.Wall) < both);
        TestGame.Run(1, "Pause");
        TestGame.Run(2);
        TestGame.Run(1, "Y Dpad=-1");
        TestGame.Run(1);
        TestGame.Run(1, "Submit");

        // The continued boot at another slot walks 80 frames right into room (0,6), which must
        // still lack deep water, so the switch came back from the save.
        TestGame.Boot(0, 2, 7, 15, continueGame: true);
        TestGame.Run(80, "X Axis=1");
        Assert.Same(Game.roomManager.area.GetRoom(0, 6), Game.roomManager.currentRoom);
        Assert.Equal(0, CountLayer(Layers.DeepWater));
    }

    [Fact]
    public void SwitchesKeepTheirTypeAndRoomSwitchesClearOnLoad()
    {
        TestGame.Boot();
        // Switch index 3 is set for every type, then cleared for Area only, which must leave Boss
        // set. After the move into the next room, the Room switch is cleared while Global and
        // BombWall stay set.
        foreach (SwitchType type in System.Enum.GetValues(typeof(SwitchType)))
        {
            Game.UpdateSwitch(type, 3, true);
        }
        Game.UpdateSwitch(SwitchType.Area, 3, false);
        Assert.False(Game.CheckSwitch(SwitchType.Area, 3));
        Assert.True(Game.CheckSwitch(SwitchType.Boss, 3));
        TestGame.Run(200, "X Axis=1");
        Assert.False(Game.CheckSwitch(SwitchType.Room, 3));
        Assert.True(Game.CheckSwitch(SwitchType.Global, 3));
        Assert.True(Game.CheckSwitch(SwitchType.BombWall, 3));
    }
}
