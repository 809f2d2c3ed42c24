/*
 * Tests for the player's stab, interact, swipe, spin, items, shield, damage, hazards and death,
 * run in room row 4. Each test boots at a room and tile, then drives the player with named inputs
 * or with animator parameters set directly. It then checks health, magic, inventory counts,
 * switches and the objects spawned in the scene. The helpers share Game.player. EnemyAt moves the
 * room's first EnemyControl next to the player and sets its floor. Use fires an item the way the
 * animator does. State reads the base layer's current state by reflection.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's actions, from room row 4: (4,0) switch right of the start tile (7,4),
/// chest above, talker below, a MudMaw; (4,1) water, pit, bomb wall, low wall.
/// </summary>
[Collection("Game")]
public class PlayerActionTests
{
    static PlayerControl P { get { return Game.player; } }
    static Animator Ani { get { return P.GetComponent<Animator>(); } }

    /// <summary>
    /// Looks at every scene object, inactive ones included. The RoomEventTests version counts
    /// active objects only.
    /// </summary>
    static T[] All<T>() where T : Component
    {
        return Host.SceneObjects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    /// <summary>
    /// The room's MudMaw, moved to (dx, dy) from the player on floor.
    /// </summary>
    static EnemyControl EnemyAt(float dx, float dy, int floor = 0)
    {
        // Index 0 throws if the room holds no EnemyControl.
        EnemyControl e = All<EnemyControl>()[0];
        e.transform.position = P.transform.position + new Vector3(dx, dy, 0);
        // The enemy's floor is set after the move. The floor test relies on this to put the enemy
        // on another floor from the player.
        e.SetDepth(floor);
        return e;
    }

    static void Use(int itemType)
    {
        // itemType is set before useItem so the triggered transition reads the right item.
        Ani.SetInteger("itemType", itemType);
        Ani.SetTrigger("useItem");
    }

    /// <summary>
    /// The base layer's current state (the stand-in keeps it private).
    /// </summary>
    static string State()
    {
        BindingFlags f = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        // Layer 0 is the base layer. The reflection depends on the field names "layers" and
        // "current" and throws if they are absent.
        object layer = ((IList)typeof(Animator).GetField("layers", f).GetValue(Ani))[0];
        return ((AnimatorState)layer.GetType().GetField("current", f).GetValue(layer)).name;
    }

    [Fact]
    public void StabHurtsEnemiesAndHitsSwitches()
    {
        TestGame.Boot(4, 0, 7, 4);
        // Two frames of left input turn the player left without walking far, so the enemy placed
        // at -0.2 is within stab reach.
        TestGame.Run(2, "X Axis=-1");
        EnemyControl e = EnemyAt(-0.2f, 0.07f);
        TestGame.Run(1, "Attack");
        TestGame.Run(20);
        // A stab takes the enemy from 3 health, the spared value in the floor test, to 2. Facing
        // right and stabbing then hits the switch right of the start tile.
        Assert.Equal(2, e.health);
        TestGame.Run(2, "X Axis=1");
        TestGame.Run(1, "Attack");
        TestGame.Run(20);
        Assert.True(Game.CheckSwitch(SwitchType.Room, 1));
    }

    [Fact]
    public void InteractOpensChestAndTalks()
    {
        TestGame.Boot(4, 0, 7, 4);
        TestGame.Run(2, "Y Axis=1");
        TestGame.Run(1, "Attack");
        // Opening the chest above takes 80 frames. Talking to the figure below holds EventMode
        // until its dialogue ends within 60 frames.
        TestGame.Run(80);
        Assert.Equal(15, Inventory.bombCount);
        TestGame.Run(2, "Y Axis=-1");
        TestGame.Run(1, "Attack");
        TestGame.Run(2);
        Assert.Equal(GameState.EventMode, Game.gameState);
        TestGame.Run(60);
        Assert.Equal(GameState.Play, Game.gameState);
    }

    [Fact]
    public void SwipeSlashesTheFacingSideForMagic()
    {
        TestGame.Boot(4, 0, 7, 4);
        TestGame.Run(2, "X Axis=-1");
        EnemyControl e = EnemyAt(-0.12f, 0.12f);
        TestGame.Run(1, "Swipe");
        TestGame.Run(20);
        // Magic goes from 100 to 80, so a swipe costs 20. The enemy diagonally up and left still
        // takes a hit.
        Assert.Equal(80, P.curMagic, 0);
        Assert.Equal(2, e.health);
    }

    [Fact]
    public void SpinHitsAllRoundForMagic()
    {
        TestGame.Boot(4, 0, 7, 4);
        EnemyControl e = EnemyAt(0.02f, 0.2f);
        // Holding Right for 30 frames spins. It costs 25 magic, hits the enemy straight above, and
        // 10 frames later the animator is back to Idle.
        TestGame.Run(30, "Right");
        TestGame.Run(10);
        Assert.Equal(75, P.curMagic, 0);
        Assert.Equal(2, e.health);
        Assert.Equal("Idle", State());
    }

    [Fact]
    public void SpinSparesEnemiesOnOtherFloors()
    {
        // The enemy sweep keeps to the player's floor on every side (it did only facing right).
        TestGame.Boot(4, 0, 7, 4);
        EnemyControl e = EnemyAt(-0.2f, 0, 2);
        TestGame.Run(30, "Right");
        // The enemy on floor 2 keeps its full 3 health through the spin.
        Assert.Equal(3, e.health);
    }

    [Fact]
    public void CrossbowShootsSingleChargedAndTypedBolts()
    {
        TestGame.Boot(4, 0, 7, 4);
        TestGame.Run(2, "X Axis=-1");
        TestGame.Run(1, "Item");
        TestGame.Run(2);
        // A tap fires one bolt, taking the count from 25 to 24. Holding Item for 70 frames charges
        // a shot that spends three more, leaving 21.
        Assert.Equal(24, Inventory.boltCount);
        TestGame.Run(70, "Item");
        TestGame.Run(2);
        Assert.Equal(21, Inventory.boltCount);
        Assert.Equal(3, All<CrossbowBolt>().Length);
        // Switching to poison bolts sets "poison" on the newest bolt's animator. That bolt takes
        // one health from the enemy 0.4 to the left.
        P.boltType = BoltType.Poison;
        EnemyControl e = EnemyAt(-0.4f, 0.03f);
        TestGame.Run(1, "Item");
        TestGame.Run(1);
        Assert.True(All<CrossbowBolt>().Last().GetComponent<Animator>().GetBool("poison"));
        TestGame.Run(20);
        Assert.Equal(2, e.health);
    }

    [Fact]
    public void BombNeedsAFreeSpotWaitsAndBreaksTheWall()
    {
        TestGame.Boot(4, 1, 9, 4);
        TestGame.Run(2, "Y Axis=-1");
        // The second Item2 press comes while the first bomb still lies in front. Only one bomb
        // exists and the count is spent once, to 9.
        TestGame.Run(1, "Item2");
        TestGame.Run(1, "Y Axis=-1");
        TestGame.Run(1, "Item2");
        Assert.Equal(9, Inventory.bombCount);
        Assert.Single(All<BombItem>());
        // After 150 frames the bomb has gone off, set bomb-wall switch 40 and removed itself.
        TestGame.Run(150);
        Assert.True(Game.CheckSwitch(SwitchType.BombWall, 40));
        Assert.Empty(All<BombItem>());
        TestGame.Run(60, "X Axis=-1");
        // After walking left, Item2 leaves the count at 9, so no bomb is placed at that spot.
        TestGame.Run(1, "Item2");
        Assert.Equal(9, Inventory.bombCount);
    }

    [Fact]
    public void ManifestKeepsAtMostThreeBlocks()
    {
        TestGame.Boot(4, 1, 7, 4);
        Inventory.item1 = Equipment.Block;
        // Each pass faces one direction, casts a block and waits 30 frames, for four casts in all.
        foreach (string dir in new[] { "X Axis=-1", "Y Axis=1", "X Axis=1", "Y Axis=-1" })
        {
            TestGame.Run(2, dir);
            TestGame.Run(1, "Item");
            TestGame.Run(30);
        }
        // Only three blocks keep their colliders enabled, yet all four casts are paid: 100 - 4 * 6
        // = 76.
        Assert.Equal(3, All<BlockItem>().Count(b => b.GetComponent<BoxCollider2D>().enabled));
        Assert.Equal(100 - 4 * 6, P.curMagic, 0);
    }

    [Fact]
    public void OtherItemsRunFromTheAnimatorItemType()
    {
        TestGame.Boot(4, 0, 7, 4);
        TestGame.Run(2, "X Axis=-1");
        // Use skips the input path and drives items by itemType. Type 6 spawns one
        // PlayerProjectile.
        Use(6);
        TestGame.Run(10);
        Assert.Single(All<PlayerProjectile>());
        TestGame.Run(30);
        EnemyControl e = EnemyAt(-0.3f, 0.03f);
        Use(3);
        TestGame.Run(16);
        // Type 3 sets a non-zero status on the enemy's second child's animator.
        Assert.NotEqual(0, e.transform.GetChild(1).GetComponent<Animator>().GetInteger("status"));
        EnemyAt(-0.2f, 0.02f);
        Use(5);
        TestGame.Run(40);
        // Type 5 pushes the enemy more than 0.35 left of the player within 40 frames.
        Assert.True(e.transform.position.x < P.transform.position.x - 0.35f);
        Use(1);
        TestGame.Run(12);
        Assert.Equal(2, All<BounceItem>().Length);
        // Type 0 spawns a beetle. Vertical input then moves the beetle while the player stays in
        // place, and Item removes it.
        Use(0);
        TestGame.Run(20);
        BeetleControl beetle = All<BeetleControl>().Single();
        Vector3 start = beetle.transform.position;
        Vector3 player = P.transform.position;
        TestGame.Run(20, "Y Axis=1");
        Assert.True(beetle.transform.position.y > start.y);
        Assert.Equal(player, P.transform.position);
        TestGame.Run(1, "Item");
        TestGame.Run(1);
        Assert.Empty(All<BeetleControl>());
        // Magic is below 100 minus the listed costs 8 + 8 + 15 + 5 = 36, so it is under 64.
        Assert.True(P.curMagic < 100 - 8 - 8 - 15 - 5);
    }

    [Fact]
    public void CapePhasesThroughLowWallsAndDrains()
    {
        TestGame.Boot(4, 1, 7, 11);
        TestGame.Run(2, "X Axis=1");
        Use(7);
        TestGame.Run(40, "X Axis=1");
        Assert.Equal("Cape", State());
        // The cape carries the player right past x 2.88 + 14 * 0.16 = 5.12, over the low wall,
        // while it drains magic. Item2 ends it and the animator returns to Idle.
        Assert.True(P.transform.position.x > 2.88f + 14 * 0.16f);
        Assert.True(P.curMagic < 100);
        TestGame.Run(1, "Item2");
        TestGame.Run(2);
        Assert.Equal("Idle", State());
    }

    static DamagePlayer Shot(Vector3 pos, float speed, bool ignoreShield)
    {
        // The Damage layer and the small box make the object collide as a hazard. It moves right
        // at the given speed, and ignoreShield decides whether a raised shield stops it.
        GameObject obj = new GameObject("Shot");
        obj.layer = Layers.Damage;
        obj.AddComponent<BoxCollider2D>().size = new Vector2(0.04f, 0.04f);
        Projectile p = obj.AddComponent<Projectile>();
        p.speed = speed;
        p.Direction = Vector2.right;
        obj.transform.position = pos;
        DamagePlayer d = obj.AddComponent<DamagePlayer>();
        d.ignoreShield = ignoreShield;
        return d;
    }

    [Fact]
    public void ShieldStopsShotsThatDoNotIgnoreIt()
    {
        TestGame.Boot(4, 0, 7, 4);
        TestGame.Run(2, "X Axis=-1");
        // The shot starts 0.4 to the left and moves right into the shield of a player who faces
        // left.
        DamagePlayer shot = Shot(P.transform.position + new Vector3(-0.4f, 0, 0), 1f, false);
        TestGame.Run(30, "Shield");
        // A destroyed Unity object compares equal to null. The blocked shot is therefore gone, and
        // health stays 8.
        Assert.True(shot == null);
        Assert.Equal(8, P.curHealth);
        Shot(P.transform.position + new Vector3(-0.4f, 0, 0), 1f, true);
        TestGame.Run(30, "Shield");
        // The shot that ignores the shield goes through it and takes one health. Thirty frames
        // after Shield is released the "shield" bool is false.
        Assert.Equal(7, P.curHealth);
        TestGame.Run(30);
        Assert.False(Ani.GetBool("shield"));
    }

    [Fact]
    public void DamageKnocksBackBlinksAndShocks()
    {
        TestGame.Boot(4, 0, 7, 4);
        Vector3 start = P.transform.position;
        // A zero-speed shot just right of the player hits on contact. The "Shock" tag puts the
        // player into the Shock state.
        DamagePlayer hit = Shot(start + new Vector3(0.05f, 0, 0), 0, false);
        hit.tag = "Shock";
        TestGame.Run(3);
        Assert.Equal(7, P.curHealth);
        Assert.True(P.IsDamaged());
        TestGame.Run(10);
        // The knockback moves the player left, away from the hit. Within 20 frames the sprite is
        // hidden at least once, which is the blink.
        Assert.True(P.transform.position.x < start.x);
        Assert.Equal("Shock", State());
        Assert.Contains(false, Enumerable.Range(0, 20).Select(i => { TestGame.Run(1); return P.sr.enabled; }));
        TestGame.Run(60);
        Assert.False(P.IsDamaged());
        P.InflictSlow(5, 0.5f);
        Vector3 from = P.transform.position;
        TestGame.Run(30, "Y Axis=1");
        // Under a 0.5 slow, 30 frames of up input move the player about 0.8 * 0.5 * 0.5 = 0.2,
        // checked to one decimal place.
        Assert.Equal(0.8f * 0.5f * 0.5f, P.transform.position.y - from.y, 1);
    }

    [Fact]
    public void WaterAndPitsRespawnAtTheLastSafeSpotWithFallDamage()
    {
        TestGame.Boot(4, 1, 7, 9);
        // Walking up into the water and waiting costs one health. The respawn puts the player back
        // below y -8.96 - 6 * 0.16 = -9.92.
        TestGame.Run(25, "Y Axis=1");
        TestGame.Run(60);
        Assert.Equal(7, P.curHealth);
        Assert.True(P.transform.position.y < -8.96f - 6 * 0.16f);
        // The pit costs another health, taking it from 7 to 6.
        TestGame.Run(40, "Y Axis=-1");
        TestGame.Run(60);
        Assert.Equal(6, P.curHealth);
    }

    [Fact]
    public void DeathStopsTimeAndShowsGameOver()
    {
        TestGame.Boot(4, 0, 7, 4);
        // Death stops time, sets GameOver and puts the animator into Disabled within three frames.
        P.curHealth = 0;
        TestGame.Run(3);
        Assert.Equal(GameState.GameOver, Game.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Disabled", State());
    }
}
