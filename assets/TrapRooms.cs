using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Room row 3, joined left to right. (3,0) items and a key door (Area 40) that reveals a heart;
/// (3,1) a room change at the right doorway; (3,2) its room enter, stairs to floor 1 and back; (3,3) fire,
/// steam, and lightning powered by a toggle switch (Room 4) that strikes a switch (Room 3), which
/// plays a sound; (3,4) a laser turned down by a receptor onto a beam switch (Room 3); (3,5) an
/// ambush: taking the heart (Item 45) spawns a wave, whose Room switch 1 raises spikes and arms a
/// homing turret, and whose end (Room 2) plays a sound and shows a fruit. Events sit at tile
/// centres (row + 0.5).
/// </summary>
public static class TrapRooms
{
    public static void Add(DungeonKit kit)
    {
        Room items = kit.Room(3, 0);
        kit.Door(items, Direction.Right);
        Item(kit, items, 4, 4, ItemType.Key, 40, 1);
        Item(kit, items, 4, 7, ItemType.Heart, 41, 1);
        Item(kit, items, 6, 4, ItemType.Bomb, 42, 5);
        Item(kit, items, 6, 7, ItemType.Dart, 43, 5);
        Item(kit, items, 8, 4, ItemType.Fruit, 44, 1);
        SED_Item hidden = Item(kit, items, 8, 7, ItemType.Heart, 46, 1);
        hidden.useListener = true;
        hidden.listenSwitch = SwitchType.Area;
        hidden.listenIndex = 40;
        SED_LockDoor door = Place<SED_LockDoor>(kit, items, "Key Door", 6.5f, 16, 0);
        door.direction = Direction.Right;
        door.switchType = SwitchType.Area;
        door.index = 40;

        Room passage = kit.Room(3, 1);
        kit.Door(passage, Direction.Left);
        kit.Door(passage, Direction.Right);
        SED_RoomChange change = Place<SED_RoomChange>(kit, passage, "Exit Right", 6, 15, 0);
        change.roomDirection = Direction.Right;
        change.tiles = 3;

        Room stairs = kit.Room(3, 2);
        kit.Door(stairs, Direction.Left);
        kit.Door(stairs, Direction.Right);
        SED_RoomEnter enter = Place<SED_RoomEnter>(kit, stairs, "Enter Right", 6, 0, 0);
        enter.directionMove = Direction.Right;
        enter.tilesToMove = 2;
        kit.AddFloor(stairs, 1, 8);
        kit.Fill(stairs, 1, 0, 0, stairs.Height - 1, stairs.Width - 1, DungeonKit.Code(0));
        kit.Fill(stairs, 1, 1, 7, stairs.Height - 2, stairs.Width - 2, 0);
        Place<SED_FloorChange>(kit, stairs, "Stairs Up", 6, 8, 0).newFloor = 1;
        Place<SED_FloorChange>(kit, stairs, "Stairs Down", 6, 15, 1).newFloor = 0;

        Room traps = kit.Room(3, 3);
        kit.Door(traps, Direction.Left);
        kit.Door(traps, Direction.Right);
        SED_FireTrap fire = Place<SED_FireTrap>(kit, traps, "Fire", 3, 3, 0);
        fire.tileWidth = 4;
        fire.startDelay = 0.5f;
        fire.runTime = 1f;
        fire.offTime = 1.5f;
        Place<SED_SteamTrap>(kit, traps, "Steam", 9, 3, 0).direction = Direction.Right;
        SED_LightningNode node = Place<SED_LightningNode>(kit, traps, "Node", 3, 12, 0);
        node.useSwitch = true;
        node.switchType = SwitchType.Room;
        node.index = 4;
        Switch(kit, traps, "Power Switch", 6, 14, SwitchEvent.Damage, 4).toggle = true;
        Switch(kit, traps, "Lightning Switch", 7, 12, SwitchEvent.Lightning, 3);
        Place<SED_LightningRod>(kit, traps, "Rod", 10, 12, 0);
        Sound(kit, traps, "Power On", 3);

        Room lasers = kit.Room(3, 4);
        kit.Door(lasers, Direction.Left);
        kit.Door(lasers, Direction.Right);
        SED_LaserEmit laser = Place<SED_LaserEmit>(kit, lasers, "Laser", 3, 14, 0);
        laser.direction = Direction.Left;
        laser.beamType = BeamType.Red;
        Place<SED_Receptor>(kit, lasers, "Receptor", 3, 4, 0);
        Switch(kit, lasers, "Beam Switch", 10, 4, SwitchEvent.LargeBeam, 3);

        Room ambush = kit.Room(3, 5);
        kit.Door(ambush, Direction.Left);
        ambush.spawnBoxList.Add(new Rect(8, 4, 4, 4));
        Item(kit, ambush, 6, 12, ItemType.Heart, 45, 1);
        SED_TrapSpawn wave = Place<SED_TrapSpawn>(kit, ambush, "Ambush", 1, 1, 0);
        wave.switchType = SwitchType.Item;
        wave.index = 45;
        wave.tempSwitchIndex = 1;
        wave.finishedSwitchIndex = 2;
        wave.spawnList = new List<EnemyType> { EnemyType.MudMaw };
        SED_SpikeTrap spikes = Place<SED_SpikeTrap>(kit, ambush, "Door Spikes", 6, 1, 0);
        spikes.switchType = SwitchType.Room;
        spikes.index = 1;
        SED_HomingShot turret = Place<SED_HomingShot>(kit, ambush, "Turret", 1, 16, 0);
        turret.useRoomSwitch = true;
        turret.index = 1;
        turret.useTimer = true;
        turret.delay = 1f;
        turret.timer = 2f;
        Sound(kit, ambush, "Solved", 2);
        SED_Item prize = Item(kit, ambush, 9, 12, ItemType.Fruit, 47, 1);
        prize.useListener = true;
        prize.listenSwitch = SwitchType.Room;
        prize.listenIndex = 2;
    }

    /// <summary>
    /// An event at the centre of tile (row, col); a half row or column puts it between two tiles.
    /// </summary>
    static T Place<T>(DungeonKit kit, Room room, string name, float row, float col, int floor) where T : EventData
    {
        T data = kit.Event<T>(room, name, 0, 0, floor);
        data.position = new Vector2(col + 0.5f, row + 0.5f);
        return data;
    }

    static SED_Switch Switch(DungeonKit kit, Room room, string name, int row, int col, SwitchEvent hit, int index)
    {
        SED_Switch sw = Place<SED_Switch>(kit, room, name, row, col, 0);
        sw.switchHitType = hit;
        sw.switchType = SwitchType.Room;
        sw.index = index;
        return sw;
    }

    /// <summary>
    /// A clip of the sound's name, played half a second after Room switch index turns on.
    /// </summary>
    static void Sound(DungeonKit kit, Room room, string name, int index)
    {
        SED_Sound sound = Place<SED_Sound>(kit, room, name, 1, 2, 0);
        sound.switchType = SwitchType.Room;
        sound.index = index;
        sound.audioClip = Blank.Clip(name, 1f);
        sound.delay = 0.5f;
    }

    static SED_Item Item(DungeonKit kit, Room room, int row, int col, ItemType type, int index, int count)
    {
        SED_Item item = Place<SED_Item>(kit, room, type.ToString(), row, col, 0);
        item.itemType = type;
        item.index = index;
        item.itemMultipler = count;
        return item;
    }
}
