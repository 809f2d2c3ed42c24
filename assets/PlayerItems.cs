/*
 * Fills a PlayerControl's item prefab slots with objects built in code. The shot wall masks are
 * copied from player.collisionMask at call time, so that mask must be set before Attach. Item
 * makes a tagged object with a sprite and an animator. Controller gives it one looping state and,
 * when an end trigger is named, an End state followed by Gone, which carries B_Destroy. The beetle
 * alone gets a wider mask than the player's.
 */
using UnityEngine;

/// <summary>
/// The player's item prefabs: crossbow bolt, bomb, manifested block, beetle, split shot, ice rod
/// and ebon shot, and the shield the player carries. Shots stop where the player is stopped (its
/// collisionMask) and fly over water and pits. Shots are tagged "Projectile", bombs and blocks
/// "Clear", so a room load removes them.
/// </summary>
public static class PlayerItems
{
    /// <summary>
    /// Enemy (1&lt;&lt;16 = 65536) plus Boss (1&lt;&lt;17 = 131072) gives 196608. The ice shot and
    /// the bomb do not use this and list their layers themselves.
    /// </summary>
    static readonly LayerMask Targets = Layers.Mask(Layers.Enemy, Layers.Boss);

    public static void Attach(PlayerControl player)
    {
        player.hasShield = true;
        player.boltPref = Bolt(player.collisionMask);
        player.ebonPref = Ebon(player.collisionMask);
        player.icePref = Ice(player.collisionMask);
        player.bounceItem = Bounce(player.collisionMask);
        player.bombPref = Bomb();
        player.blockPref = Block();
        // Adds LowWall, DeepWater and Pit to the player's mask. For a player mask of Wall alone
        // (256), this becomes 256|512|1024|2048 = 3840.
        player.BeetleItem = Beetle(player.collisionMask | Layers.Mask(Layers.LowWall, Layers.DeepWater, Layers.Pit));
    }

    static GameObject Item(string name, string tag, RuntimeAnimatorController controller)
    {
        GameObject obj = Host.Prefab(name);
        obj.tag = tag;
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(name);
        obj.AddComponent<Animator>().runtimeAnimatorController = controller;
        return obj;
    }

    /// <summary>
    /// One looping state; optionally a trigger to an end state of length that removes the object.
    /// </summary>
    static RuntimeAnimatorController Controller(string name, string state, string endTrigger = null, float length = 0.3f)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController(name);
        AnimatorState s = c.AddState(state, 0.5f, true);
        // Without an end trigger the animator only loops, so nothing in the controller removes the
        // object. With one, for example "die", the trigger leads to End for length seconds, then
        // Gone, where B_Destroy runs.
        if (endTrigger != null)
        {
            s.AddTransition("End", AnimatorCondition.If(endTrigger));
            c.AddState("End", length, false).AddTransition("Gone", true, 1f);
            c.AddState("Gone", 0.1f, false, new B_Destroy());
        }
        return c;
    }

    static GameObject Bolt(LayerMask walls)
    {
        // No end trigger is passed, so the bolt's controller has only the looping Start state.
        GameObject obj = Item("Bolt", "Projectile", Controller("Bolt", "Start"));
        CrossbowBolt bolt = obj.AddComponent<CrossbowBolt>();
        bolt.enemyMask = Targets;
        bolt.collisionMask = walls;
        bolt.damage = 1;
        bolt.speed = 2.4f;
        bolt.slowAmount = 0.5f;
        bolt.poisionAmount = 1;
        bolt.effectDuration = 3;
        bolt.fireSound = Blank.Clip("Bolt Fire");
        bolt.hitSound = Blank.Clip("Bolt Hit");
        return obj;
    }

    static GameObject Ebon(LayerMask walls)
    {
        GameObject obj = Item("Ebon Shot", "Projectile", Controller("Ebon Shot", "Fly", "die"));
        PlayerProjectile shot = obj.AddComponent<PlayerProjectile>();
        shot.enemyMask = Targets;
        shot.collisionMask = walls;
        // Ebon shot deals 2 against the bolt's 1, at a speed of 2 against the bolt's 2.4.
        shot.damage = 2;
        shot.speed = 2f;
        shot.fireSound = Blank.Clip("Ebon Fire");
        shot.hitSound = Blank.Clip("Ebon Hit");
        return obj;
    }

    static GameObject Ice(LayerMask walls)
    {
        GameObject obj = Item("Ice", "Projectile", Controller("Ice", "Fly"));
        IceItem ice = obj.AddComponent<IceItem>();
        // Only the Enemy layer (65536) is used, so bosses are left out of the ice shot's enemy
        // mask.
        ice.enemyMask = Layers.Mask(Layers.Enemy);
        ice.collisionMask = walls;
        ice.speed = 2f;
        ice.tileRange = 1;
        ice.freezeDuration = 3f;
        ice.shotSound = Blank.Clip("Ice Shot");
        ice.freezeEnemySound = Blank.Clip("Freeze Enemy");
        return obj;
    }

    static GameObject Bounce(LayerMask walls)
    {
        GameObject obj = Item("Split Shot", "Projectile", Controller("Split Shot", "Fly"));
        BounceItem shot = obj.AddComponent<BounceItem>();
        shot.enemyMask = Targets;
        shot.collisionMask = walls;
        shot.bounceSound = Blank.Clip("Split Bounce");
        shot.hitSound = Blank.Clip("Split Hit");
        return obj;
    }

    static GameObject Bomb()
    {
        // The "explode" trigger leads to an End lasting 0.4 instead of the default 0.3.
        GameObject obj = Item("Bomb", "Clear", Controller("Bomb", "Fuse", "explode", 0.4f));
        BombItem bomb = obj.AddComponent<BombItem>();
        bomb.enemyMask = Layers.Mask(Layers.Enemy);
        bomb.bossMask = Layers.Mask(Layers.Boss);
        bomb.switchMask = Layers.Mask(Layers.Switch);
        // Block is layer 24, so bombWallMask is 16777216. Enemies, bosses and switches each get
        // their own mask.
        bomb.bombWallMask = Layers.Mask(Layers.Block);
        bomb.fuseSound = Blank.Clip("Bomb Fuse");
        bomb.explodeSound = Blank.Clip("Bomb Explode");
        return obj;
    }

    static GameObject Block()
    {
        GameObject obj = Item("Block", "Clear", Controller("Block", "Stand", "despawn"));
        obj.layer = Layers.Block;
        // The block's 0.16 collider starts off.
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.16f, 0.16f);
        box.enabled = false;
        BlockItem block = obj.AddComponent<BlockItem>();
        // The mask lists eleven layers. It leaves out Default, Player, Switch, Item, Platform and
        // Damage.
        block.blockMask = Layers.Mask(Layers.Wall, Layers.LowWall, Layers.DeepWater, Layers.Pit, Layers.CapeBlock, Layers.DoorBlock, Layers.Enemy, Layers.Boss, Layers.Block, Layers.Interact, Layers.Push);
        block.spawnSound = Blank.Clip("Block Spawn");
        block.despawnSound = Blank.Clip("Block Despawn");
        return obj;
    }

    static GameObject Beetle(LayerMask walls)
    {
        // "Untagged" is neither "Projectile" nor "Clear".
        GameObject obj = Item("Beetle", "Untagged", Controller("Beetle", "Crawl"));
        obj.AddComponent<BeetleControl>().collisionMask = walls;
        return obj;
    }
}
