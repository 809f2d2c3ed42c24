using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Boots the game scene through the start and drives it with input, as the example does.
/// </summary>
public static class TestGame
{
    /// <summary>
    /// A fresh scene. With a room slot, the player starts there at (tileRow, tileCol) on floor.
    /// </summary>
    public static RoomManager Boot(int roomRow = -1, int roomCol = 0, int tileRow = 0, int tileCol = 0, int floor = 0, bool continueGame = false)
    {
        Host.Reset();
        Host.rethrowExceptions = true;
        Game.sound = null;
        Game.player = null;
        Game.roomManager = null;
        Game.camera = null;
        Game.gameState = GameState.Play;
        Game.loadGame = continueGame;
        // The first room loads before RoomManager starts the game, so no switch of an earlier
        // test may remain.
        Game.StartGame(false);
        Game.savePath = Path.Combine(Path.GetTempPath(), "dungeon-test-save.xml");
        Inventory.item1 = Equipment.Crossbow;
        Inventory.item2 = Equipment.Bomb;
        GameScene.startRoomRow = roomRow;
        GameScene.startRoomCol = roomCol;
        GameScene.startTileRow = tileRow;
        GameScene.startTileCol = tileCol;
        GameScene.startFloor = floor;
        Program.Start();
        Host.Step();
        return Game.roomManager;
    }

    /// <summary>
    /// Runs frames with the named buttons held and "Name=value" axes set, as a script line does.
    /// </summary>
    public static void Run(int frames, params string[] input)
    {
        Program.Play(frames + ": " + string.Join(", ", input));
    }
}
