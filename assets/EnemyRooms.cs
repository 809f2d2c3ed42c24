using UnityEngine;

/// <summary>
/// Room row 1, joined left to right: (1,0) two MudMaws by a pool of deep water and a pit; (1,1) a
/// Trail and a Mushroom; (1,2) a Pistil and a Monova; (1,3) two Bubbles; (1,4) empty; (1,5) the
/// jelly boss (Boss switch 3). The crab boss (Boss switch 2, remnant 2) has the arena at room slot
/// (0,0), since CrabBossCenter walks back to a fixed point of it; its lightning nodes, on Room
/// switches 1 to 4, run to a rod at the bottom. (1,1) opens up to the start room.
/// </summary>
public static class EnemyRooms
{
    public static void Add(DungeonKit kit)
    {
        Room maws = Joined(kit, 0, true);
        kit.Spawn(maws, EnemyType.MudMaw, new Rect(3, 3, 4, 3), 0);
        kit.Spawn(maws, EnemyType.MudMaw, new Rect(11, 3, 4, 3), 0);
        kit.Fill(maws, 0, 9, 3, 10, 5, DungeonKit.Code(2));
        kit.Fill(maws, 0, 9, 12, 10, 13, DungeonKit.Code(3));

        Room trail = Joined(kit, 1, true);
        kit.Door(trail, Direction.Up);
        kit.Spawn(trail, EnemyType.Trail, new Rect(4, 4, 3, 3), 0);
        kit.Spawn(trail, EnemyType.Mushroom, new Rect(12, 4, 2, 2), 0);

        Room shooters = Joined(kit, 2, true);
        kit.Spawn(shooters, EnemyType.Pistil, new Rect(4, 8, 3, 2), 0);
        kit.Spawn(shooters, EnemyType.Monova, new Rect(12, 3, 2, 2), 0);

        Room bubbles = Joined(kit, 3, true);
        kit.Spawn(bubbles, EnemyType.Bubble, new Rect(6, 2, 6, 2), 0);
        kit.Spawn(bubbles, EnemyType.Bubble, new Rect(6, 2, 6, 2), 0);

        Joined(kit, 4, true);

        Room crab = kit.Room(0, 0);
        kit.Door(crab, Direction.Right);
        crab.bossSpawn = Boss(CrabPrefabs.Crab(), new Vector2(7, 3), 2);
        crab.bossSpawn.remanentPref = CrabPrefabs.Remnant();
        crab.bossSpawn.remanentIndex = 2;
        Node(kit, crab, 1, 1, 1);
        Node(kit, crab, 1, 16, 2);
        Node(kit, crab, 8, 16, 3);
        Node(kit, crab, 8, 1, 4);
        kit.Event<SED_LightningRod>(crab, "Rod", 12, 8, 0).position += new Vector2(0.5f, 0.5f);

        Room jelly = Joined(kit, 5, false);
        jelly.bossSpawn = Boss(JellyPrefabs.Medusa(), new Vector2(9, 5), 3);
    }

    /// <summary>
    /// A room of row 1 with a door to its left neighbour (none for column 0) and, with right, to
    /// its right one.
    /// </summary>
    private static Room Joined(DungeonKit kit, int col, bool right)
    {
        Room room = kit.Room(1, col);
        if (col > 0)
            kit.Door(room, Direction.Left);
        if (right)
            kit.Door(room, Direction.Right);
        return room;
    }

    /// <summary>
    /// A lightning node centred on tile (row, col), live while Room switch index is on.
    /// </summary>
    private static void Node(DungeonKit kit, Room room, int row, int col, int index)
    {
        SED_LightningNode node = kit.Event<SED_LightningNode>(room, "Node " + index, row, col, 0);
        node.position += new Vector2(0.5f, 0.5f);
        node.useSwitch = true;
        node.switchType = SwitchType.Room;
        node.index = index;
    }

    private static BossSpawn Boss(GameObject prefab, Vector2 tile, int index)
    {
        BossSpawn spawn = ScriptableObject.CreateInstance<BossSpawn>();
        spawn.BossPref = prefab;
        spawn.spawnPosition = tile;
        spawn.bossIndex = index;
        spawn.floor = 0;
        return spawn;
    }
}
