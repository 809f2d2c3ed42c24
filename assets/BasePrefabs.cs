/*
 * Assembles the player and the three holder objects RoomManager uses, each a new prefab from
 * Host.Prefab configured in place, so every call builds fresh objects with nothing cached. The
 * player's layer masks are meant to line up with the layers Collider puts collision values on, so
 * the player reacts to walls, low walls, deep water, pits and cape blocks. Enemy, event and item
 * content comes from EnemyPrefabs, EventPrefabs, NewEventPrefabs and PlayerItems; this file only
 * builds the objects that hold it.
 */
using UnityEngine;

/// <summary>
/// The player and collider prefabs the game scene's RoomManager refers to.
/// </summary>
public static class BasePrefabs
{
    public static GameObject Player()
    {
        GameObject player = Host.Prefab("Player");
        player.layer = Layers.Player;
        player.tag = "Player";
        // Shield is parented to the player before Status, which sets their child order.
        GameObject shield = Host.Prefab("Shield", player.transform);
        shield.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Shield");
        GameObject status = Host.Prefab("Status", player.transform);
        status.AddComponent<Animator>().runtimeAnimatorController = StatusAnimator();

        player.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Player");
        BoxCollider2D box = player.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.12f, 0.12f);
        player.AddComponent<Animator>().runtimeAnimatorController = PlayerAnimator.Build();

        PlayerControl control = player.AddComponent<PlayerControl>();
        control.movementSpeed = 0.8f;
        control.knockBackSpeed = 1.5f;
        control.invincibleTime = 1f;
        control.fallDamage = 1;
        control.curHealth = 8;
        // Interact and Push are solid to the player here, so event objects on those layers, such
        // as ActionRooms' talker on the interact layer, block movement as well as being
        // interactable through interactMask.
        control.collisionMask = Layers.Mask(Layers.Wall, Layers.Block, Layers.Interact, Layers.Push);
        control.damageMask = Layers.Mask(Layers.Damage);
        control.hitableMask = Layers.Mask(Layers.Enemy);
        control.bossMask = Layers.Mask(Layers.Boss);
        control.switchMask = Layers.Mask(Layers.Switch);
        control.interactMask = Layers.Mask(Layers.Interact);
        control.itemMask = Layers.Mask(Layers.Item);
        control.pushMask = Layers.Mask(Layers.Push);
        // The low-wall layer is the one Collider puts low-wall tiles on, so this mask ties the
        // player to tiles made with DungeonKit.Code(1).
        control.hiddenMask = Layers.Mask(Layers.LowWall);
        // Door blocks share this mask with cape blocks.
        control.capeBlockMask = Layers.Mask(Layers.CapeBlock, Layers.DoorBlock);
        control.waterMask = Layers.Mask(Layers.DeepWater);
        control.platformMask = Layers.Mask(Layers.Platform);
        control.pitMask = Layers.Mask(Layers.Pit);
        // Clips(name, 2) returns two clips suffixed " 0" and " 1", e.g. "Player Hurt 0" and
        // "Player Hurt 1".
        control.hurtSound = Blank.Clips("Player Hurt", 2);
        control.daggerSound = Blank.Clips("Dagger", 2);
        control.idleSound = Blank.Clips("Player Idle", 2);
        control.slowInflictSound = Blank.Clip("Slow Inflict");
        control.slowWearSound = Blank.Clip("Slow Wear");
        control.failBombSound = Blank.Clip("Bomb Fail");
        control.swipeSound = Blank.Clip("Swipe");
        control.spinStartSound = Blank.Clip("Spin Start");
        control.spinSound = Blank.Clip("Spin");
        // Items attach last, after every PlayerControl field above is set.
        PlayerItems.Attach(control);
        return player;
    }

    /// <summary>
    /// The status effect shown over the player: "status" 0 none, 3 slowed.
    /// </summary>
    private static RuntimeAnimatorController StatusAnimator()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Status");
        // One looping state lasting one second.
        c.AddState("None", 1f, true);
        return c;
    }

    /// <summary>
    /// RoomManager's collider prefab: colliders by collision value on the layers the masks expect.
    /// </summary>
    public static GameObject Collider()
    {
        GameObject obj = Host.Prefab("Collider Object");
        ColliderObject collider = obj.AddComponent<ColliderObject>();
        // The array order follows the collision values in DungeonKit.Code's summary: 0 wall, 1 low
        // wall, 2 deep water, 3 pit, 4 cape block.
        collider.valueLayers = new int[] { Layers.Wall, Layers.LowWall, Layers.DeepWater, Layers.Pit, Layers.CapeBlock };
        collider.doorBlockLayer = Layers.DoorBlock;
        collider.enemyBlockLayer = Layers.EnemyBlock;
        return obj;
    }

    /// <summary>
    /// RoomManager's enemy list: the enemy prefab for each EnemyType.
    /// </summary>
    public static GameObject EnemyListObject()
    {
        GameObject obj = Host.Prefab("Enemy List");
        EnemyPrefabs.Attach(obj.AddComponent<EnemyList>());
        return obj;
    }

    /// <summary>
    /// RoomManager's event list: one prefab per event kind.
    /// </summary>
    public static GameObject EventListObject()
    {
        GameObject obj = Host.Prefab("Event List");
        EventList list = obj.AddComponent<EventList>();
        // Both helpers fill the same EventList, EventPrefabs first.
        EventPrefabs.Attach(list);
        NewEventPrefabs.Attach(list);
        return obj;
    }
}
