using UnityEngine;

/// <summary>
/// What the dungeon scene holds: the main camera and the RoomManager object with its inspector
/// values. The start options are the RoomManager's start fields and the title screen's continue.
/// </summary>
public static class GameScene
{
    public const string Name = "Dungeon";

    // Start room slot and tile; a negative row keeps the scene's own start.
    public static int startRoomRow = -1;
    public static int startRoomCol;
    public static int startTileRow;
    public static int startTileCol;
    public static int startFloor;

    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject obj = Host.Prefab("Room Manager");
        RoomManager rm = obj.AddComponent<RoomManager>();
        rm.area = Dungeon.Build();
        rm.PlayerPref = BasePrefabs.Player();
        rm.colliderObject = BasePrefabs.Collider();
        rm.soundPref = ScreenPrefabs.Sound();
        rm.SFXPref = ScreenPrefabs.SFX();
        rm.enemyList = BasePrefabs.EnemyListObject();
        rm.eventList = BasePrefabs.EventListObject();
        rm.menuPref = ScreenPrefabs.Menu();
        rm.pausePref = ScreenPrefabs.Pause();
        // Songs run a little past their loop points: the next pass starts while this one plays out its tail.
        rm.dungeonIntro = Blank.Clip("Dungeon Intro", 4f);
        rm.dungeonLoop = Blank.Clip("Dungeon Loop", 17f);
        rm.dungeonIntroTime = 4 * 44100;
        rm.dungeonLoopTime = 16 * 44100;
        rm.bossIntro = Blank.Clip("Boss Intro", 2.5f);
        rm.bossLoop = Blank.Clip("Boss Loop", 9f);
        rm.bossIntroTime = 2 * 44100;
        rm.bossLoopTime = 8 * 44100;
        rm.slowTime = 3f;
        rm.poisonTime = 5f;
        rm.frozenTime = 3f;
        rm.debugMode = false;
        rm.specialTileTexture = Blank.Texture(256, 256);
        rm.animatedTileTexture = Blank.Texture(512, 512);
        rm.roomStartRow = 0;
        rm.roomStartCol = 2;
        rm.playerStartRow = 7;
        rm.playerStartCol = 4;
        rm.startFloor = 0;
        if (startRoomRow >= 0)
        {
            rm.roomStartRow = startRoomRow * 2;
            rm.roomStartCol = startRoomCol * 2;
            rm.playerStartRow = startTileRow;
            rm.playerStartCol = startTileCol;
            rm.startFloor = startFloor;
        }
        Object.Instantiate(obj).name = "Room Manager";
    }
}
