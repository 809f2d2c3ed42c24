using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Global state of a running game: the singletons, the switch store, save and load, and the depth
/// rules. Depth: each floor sits DepthMultipler apart in z, and within a floor z follows y, so
/// lower objects are drawn in front and a raycast window of z +-1 stays on one floor.
/// </summary>
public static class Game
{
    public static RoomManager roomManager;
    public static CameraControl camera;
    public static SoundControl sound;
    public static PlayerControl player;
    public static GameState gameState;
    public static bool loadGame;

    /// <summary>
    /// The file SaveGame writes and LoadGame reads.
    /// </summary>
    public static string savePath = "SaveData.xml";

    public static float tileWidth = 0.16f;
    public static float DepthMultipler = -10f;
    public static int switchCount = 64;

    public static bool[] GlobalSwitches = new bool[switchCount];
    public static bool[] AreaSwitches = new bool[switchCount];
    public static bool[] BombWallSwitches = new bool[switchCount];
    public static bool[] ItemSwitches = new bool[switchCount];
    public static bool[] BossSwitches = new bool[switchCount];
    // Room switches belong to the loaded room only: they are cleared on each room load and not
    // saved.
    public static bool[] RoomSwitches = new bool[switchCount];
    public static Vector3[] remenantPositions = new Vector3[switchCount];

    public static int dungeon0Keys;
    public static List<GameObject> bossSpawnList = new List<GameObject>();

    public static void StartGame(bool debugMode)
    {
        GlobalSwitches = new bool[switchCount];
        AreaSwitches = new bool[switchCount];
        BombWallSwitches = new bool[switchCount];
        ItemSwitches = new bool[switchCount];
        BossSwitches = new bool[switchCount];
        RoomSwitches = new bool[switchCount];
        remenantPositions = new Vector3[switchCount];
        dungeon0Keys = 0;
        bossSpawnList = new List<GameObject>();
        Inventory.hasBeetle = false;
        Inventory.hasManafestor = false;
        Inventory.item1 = Equipment.Crossbow;
        Inventory.item2 = Equipment.Bomb;
        if (debugMode)
        {
            Debug.Log("New game (debug mode)");
        }
    }

    public static void SaveGame()
    {
        SaveData data = new SaveData();
        data.Save();
        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
        using (FileStream stream = new FileStream(savePath, FileMode.Create))
        {
            serializer.Serialize(stream, data);
        }
        Debug.Log("Game saved");
    }

    public static void LoadGame()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
        SaveData data;
        using (FileStream stream = new FileStream(savePath, FileMode.Open))
        {
            data = (SaveData)serializer.Deserialize(stream);
        }
        RoomSwitches = new bool[switchCount];
        data.LoadData();
        Debug.Log("Game loaded");
    }

    public static void PauseGame()
    {
        if (gameState == GameState.Play)
        {
            UnityEngine.Object.Instantiate(roomManager.pausePref);
        }
    }

    private static bool[] Switches(SwitchType type)
    {
        switch (type)
        {
            case SwitchType.Global: return GlobalSwitches;
            case SwitchType.Area: return AreaSwitches;
            case SwitchType.Room: return RoomSwitches;
            case SwitchType.Item: return ItemSwitches;
            case SwitchType.BombWall: return BombWallSwitches;
            default: return BossSwitches;
        }
    }

    public static bool CheckSwitch(SwitchType type, int index)
    {
        return Switches(type)[index];
    }

    public static void UpdateSwitch(SwitchType type, int index, bool value)
    {
        Switches(type)[index] = value;
    }

    public static void ResetRoomSwitches()
    {
        RoomSwitches = new bool[switchCount];
    }

    public static Vector3 GetRemenantPosition(int index)
    {
        return remenantPositions[index];
    }

    public static void SetRemenantPosition(int index, Vector3 pos)
    {
        remenantPositions[index] = pos;
    }

    public static float DeltaTime()
    {
        return Time.deltaTime;
    }

    /// <summary>
    /// Flat on the floor: behind everything standing on it.
    /// </summary>
    public static float GetFloorDepth(int floor)
    {
        return floor * DepthMultipler + 0.5f;
    }

    /// <summary>
    /// Above everything on the floor, still inside the floor's raycast window.
    /// </summary>
    public static float GetCeilingDepth(int floor)
    {
        return floor * DepthMultipler - 0.5f;
    }

    public static float GetGobalDepth(Vector3 pos, int floor)
    {
        return floor * DepthMultipler + pos.y * 0.01f;
    }

    /// <summary>
    /// A flyer over the player is drawn just in front of what stands at its spot.
    /// </summary>
    public static float GetFlyingDepth(Vector3 pos, int floor)
    {
        return GetGobalDepth(pos, floor) - 0.2f;
    }

    public static float GetProjectileDepth(Vector3 pos, int floor)
    {
        return GetGobalDepth(pos, floor) - 0.1f;
    }

    /// <summary>
    /// 16 pixels a 0.16 tile: positions snap to 0.01.
    /// </summary>
    public static Vector3 SnapTransformToPixels(Vector3 p)
    {
        return new Vector3(Mathf.Round(p.x * 100f) / 100f, Mathf.Round(p.y * 100f) / 100f, p.z);
    }

    public static void SnapTransformToPixels(GameObject obj)
    {
        obj.transform.position = SnapTransformToPixels(obj.transform.position);
    }

    /// <summary>
    /// A tile-sized spot a little smaller than a tile, so that neighbouring tiles do not count.
    /// </summary>
    public static bool IsLocationFree(Vector2 pos, LayerMask mask)
    {
        return IsLocationFree(pos, mask, true, 0.14f, 0.14f);
    }

    /// <summary>
    /// The player's spot, against the walls that stop a player without the cape.
    /// </summary>
    public static bool IsLocationFree(Vector3 pos)
    {
        return IsLocationFree(pos, player.collisionMask | player.hiddenMask);
    }

    /// <summary>
    /// Whether a box of w by h centred on pos is clear of mask. checkEdges tests the box's four
    /// edges; otherwise only the cross through its centre is tested.
    /// </summary>
    public static bool IsLocationFree(Vector3 pos, LayerMask mask, bool checkEdges, float w, float h)
    {
        float x0 = pos.x - w / 2, y0 = pos.y - h / 2;
        if (checkEdges)
        {
            return !(Physics2D.Raycast(new Vector2(x0, y0), Vector2.right, w, mask)
                || Physics2D.Raycast(new Vector2(x0, y0 + h), Vector2.right, w, mask)
                || Physics2D.Raycast(new Vector2(x0, y0), Vector2.up, h, mask)
                || Physics2D.Raycast(new Vector2(x0 + w, y0), Vector2.up, h, mask)
                || Physics2D.Raycast(new Vector2(pos.x, pos.y), Vector2.right, 0f, mask));
        }
        return !(Physics2D.Raycast(new Vector2(x0, pos.y), Vector2.right, w, mask)
            || Physics2D.Raycast(new Vector2(pos.x, y0), Vector2.up, h, mask));
    }

    /// <summary>
    /// Free of walls: what a shot that flies over water and pits would hit.
    /// </summary>
    public static bool IsLocationHighFree(Vector3 pos)
    {
        return IsLocationFree(pos, player.collisionMask & ~(player.waterMask | player.pitMask));
    }

    public static bool IsHitBlock(Vector3 pos, LayerMask mask, float w, float h)
    {
        return !IsLocationFree(pos, mask, true, w, h);
    }
}
