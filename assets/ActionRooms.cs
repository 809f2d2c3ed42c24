using UnityEngine;

/// <summary>
/// Room row 4, for the player's actions. (4,0): from the start tile (7,4) a switch is one step to
/// the right, a chest one step up, a talking event scene one step down, and MudMaws roam the right
/// half. (4,1): deep water at rows 3-5 and a pit at rows 9-10 (columns 8-10), a bomb wall in the
/// low wall along row 11, and a low wall down column 13 that only the cape passes.
/// </summary>
public static class ActionRooms
{
    public static void Add(DungeonKit kit)
    {
        Room melee = kit.Room(4, 0);
        kit.Door(melee, Direction.Right);
        SED_Switch sw = kit.Event<SED_Switch>(melee, "Action Switch", 7, 5, 0);
        sw.switchType = SwitchType.Room;
        sw.index = 1;
        Centre(sw);
        SED_Chest chest = kit.Event<SED_Chest>(melee, "Action Chest", 6, 4, 0);
        chest.itemType = ItemType.Bomb;
        chest.index = 40;
        Centre(chest);
        melee.eventSceneList.Add(EventScenePrefab());
        melee.eventScenePositions.Add(new Vector2(4, 8));
        kit.Spawn(melee, EnemyType.MudMaw, new Rect(11, 3, 4, 8), 0);

        Room hazards = kit.Room(4, 1);
        kit.Door(hazards, Direction.Left);
        kit.Fill(hazards, 0, 3, 8, 5, 10, DungeonKit.Code(2));
        kit.Fill(hazards, 0, 9, 8, 10, 10, DungeonKit.Code(3));
        kit.Fill(hazards, 0, 1, 13, 12, 13, DungeonKit.Code(1));
        kit.Fill(hazards, 0, 11, 1, 11, 6, DungeonKit.Code(1));
        kit.Fill(hazards, 0, 11, 3, 11, 4, 0);
        SED_BombWall wall = kit.Event<SED_BombWall>(hazards, "Action Bomb Wall", 11, 4, 0);
        wall.position = new Vector2(4, 11.5f);
        wall.bombWallIndex = 40;
    }

    static void Centre(EventData data)
    {
        data.position += new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// Someone to talk to: tagged "Event" on the interact layer, filling the tile below its position.
    /// Its clip ends the event after a second.
    /// </summary>
    static GameObject EventScenePrefab()
    {
        GameObject obj = Host.Prefab("Talker");
        obj.tag = "Event";
        obj.layer = Layers.Interact;
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Talker");
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.16f, 0.16f);
        box.offset = new Vector2(0.08f, -0.08f);
        RuntimeAnimatorController c = new RuntimeAnimatorController("Talker");
        c.AddState("Wait", 0.5f, true).AddTransition("Talk", AnimatorCondition.If("interact"));
        c.AddState("Talk", 1f, false).AddEvent(1f, "EndEvent").AddTransition("Wait", true, 1f);
        obj.AddComponent<Animator>().runtimeAnimatorController = c;
        obj.AddComponent<EventScene>().interactSound = Blank.Clip("Talk");
        return obj;
    }
}
