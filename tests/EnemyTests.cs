/*
 * Runs the game headlessly through TestGame.Boot and TestGame.Run and checks the rooms' enemies
 * and the crab and jelly bosses by reading back scene objects, the sound names collected in
 * Host.sounds, animator parameters and game switches. Each test boots a room first, since the
 * helpers read Game, Host and the room manager that the boot sets up. Helpers find enemies by
 * component and name, walk the player between room columns by holding an axis input, and stand an
 * enemy right beside the player before an attack. Because all tests share the game's static state,
 * the class belongs to the "Game" xUnit collection, so it never runs in parallel with other
 * classes in that collection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies and bosses: in room row 1, (1,0) MudMaws, water, pit; (1,1) Trail, Mushroom; (1,2)
/// Pistil, Monova; (1,3) Bubbles; (1,5) jelly; the crab in (0,0).
/// </summary>
[Collection("Game")]
public class EnemyTests
{
    /// <summary>
    /// Keeps only objects whose name also begins with the type's name, so an object that carries an
    /// EnemyControl of that type under another name is left out. Callers index the result and rely
    /// on the order of Host.SceneObjects.
    /// </summary>
    private static EnemyControl[] Enemies(EnemyType type)
    {
        return Host.SceneObjects.Select(o => o.GetComponent<EnemyControl>())
            .Where(e => e != null && e.enemyType == type && e.name.StartsWith(type.ToString())).ToArray();
    }

    /// <summary>
    /// Matches by prefix, so a suffixed name such as "Enemy Shot (Clone)" counts the same as a
    /// plain "Enemy Shot".
    /// </summary>
    private static int Count(string name)
    {
        return Host.SceneObjects.Count(o => o.name.StartsWith(name));
    }

    /// <summary>
    /// First throws if no scene object has a T, so a test fails at once if the expected boss or
    /// drop is missing.
    /// </summary>
    private static T One<T>() where T : Component
    {
        return Host.SceneObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    /// <summary>
    /// The cast binds before the division, so the room's x position is truncated and then
    /// integer-divided by 2: an x of 4 or 5 gives column 2, and an x of 1 gives 0.
    /// </summary>
    private static int RoomCol()
    {
        return (int)Game.roomManager.area.RoomPosition(Game.roomManager.currentRoom).x / 2;
    }

    /// <summary>
    /// The direction is picked once at the start, then the axis is held in 10-frame bursts, up to
    /// 3000 frames in all, until the room column matches. The assert fails if the column is never
    /// reached.
    /// </summary>
    private static void WalkTo(int col)
    {
        string axis = col > RoomCol() ? "X Axis=1" : "X Axis=-1";
        for (int f = 0; f < 3000 && RoomCol() != col; f += 10)
        {
            TestGame.Run(10, axis);
        }
        Assert.Equal(col, RoomCol());
    }

    /// <summary>
    /// Faces the player right and stands e still, dx right of the player.
    /// </summary>
    private static EnemyControl Beside(EnemyControl e, float dx = 0.16f)
    {
        // One frame of right input turns the player to face right, towards where the enemy is
        // about to be put.
        TestGame.Run(1, "X Axis=1");
        // With its speed at zero the enemy cannot wander out of reach before the caller acts.
        e.moveSpeed = 0;
        Vector3 p = Game.player.transform.position;
        e.transform.position = new Vector3(p.x + dx, p.y, p.z);
        // One frame passes with the enemy in its new place before control returns to the caller.
        TestGame.Run(1);
        return e;
    }

    /// <summary>
    /// The input is held for one frame, and the 20 idle frames after it let the swing play out
    /// before the caller asserts.
    /// </summary>
    private static void Attack()
    {
        TestGame.Run(1, "Attack");
        TestGame.Run(20);
    }

    [Fact]
    public void RoomEnemiesSpawnStayDeadAndComeBackAfterFourOtherRooms()
    {
        RoomManager rm = TestGame.Boot(1, 0, 7, 14);
        Room maws = rm.currentRoom;
        EnemyControl[] spawned = Enemies(EnemyType.MudMaw);
        // The MudMaw room spawns exactly two maws, with indices 0 and 1.
        Assert.Equal(new[] { 0, 1 }, spawned.Select(e => e.index).OrderBy(i => i));
        // Spawned enemies sit two levels below the room's roomObjects transform, not directly
        // under it.
        Assert.All(spawned, e => Assert.Same(rm.currentRoom.roomObjects.transform, e.transform.parent.parent));
        Assert.False(rm.isEnemyClear(maws));
        // Ample health means contact damage taken on the walks below cannot end the run.
        Game.player.maxHealth = Game.player.curHealth = 99;
        foreach (EnemyControl e in spawned)
        {
            e.health = 0;
        }
        // Sixty frames give the zero-health maws time to die and be removed.
        TestGame.Run(60);
        Assert.Equal(0, Count("MudMaw"));
        Assert.True(rm.isEnemyClear(maws));

        // Going to column 1 and back visits one other room, and the maws stay dead. The trip to
        // column 4 passes through columns 1 to 4, after which both maws are back and the room no
        // longer counts as cleared.
        WalkTo(1);
        WalkTo(0);
        Assert.Equal(0, Count("MudMaw"));
        WalkTo(4);
        WalkTo(0);
        Assert.Equal(2, Enemies(EnemyType.MudMaw).Length);
        Assert.False(rm.isEnemyClear(maws));
    }

    [Fact]
    public void HitsDamageKnockBackAndMeetArmourStunAndIce()
    {
        TestGame.Boot(1, 0, 7, 8);
        EnemyControl maw = Beside(Enemies(EnemyType.MudMaw)[0]);
        float x = maw.transform.position.x;
        Attack();
        // One sword hit leaves the maw at 2 health, and the knockback moves it 0.32 to the right
        // (checked to 3 decimals).
        Assert.Equal(2, maw.health);
        Assert.Equal(x + 0.32f, maw.transform.position.x, 3);
        // No contact damage until the invincibility after the knockback has run out.
        DamagePlayer contact = maw.transform.GetChild(0).GetComponent<DamagePlayer>();
        Assert.False(contact.enabled);
        // Damage passed with the final true argument during the post-knockback invincibility
        // leaves health at 2, while the hurt sound is still expected in the log.
        maw.TakeDamage(Vector2.right, 1, maw.transform.position, true);
        Assert.Equal(2, maw.health);
        Assert.Contains("MudMaw Hurt 1", Host.sounds);

        // Forty frames let that invincibility pass before the frozen hit.
        TestGame.Run(40);
        maw.ApplyFreeze(5f);
        // On a frozen maw a hit of 2 costs 3 health, taking it from 2 to -1, so health is not
        // clamped at zero.
        maw.TakeDamage(Vector2.right, 2, maw.transform.position);
        Assert.Equal(-1, maw.health);

        TestGame.Boot(1, 2, 7, 8);
        EnemyControl pistil = Beside(Enemies(EnemyType.Pistil)[0]);
        // Facing the player, the Pistil is left at 4 health by the hit; turned away, the next hit
        // takes it to 3.
        pistil.direction = Vector2.left;
        Attack();
        Assert.Equal(4, pistil.health);
        pistil.direction = Vector2.right;
        Attack();
        Assert.Equal(3, pistil.health);

        EnemyControl monova = Enemies(EnemyType.Monova)[0];
        monova.TakeDamage(Vector2.right, 1, monova.transform.position);
        // A hit stuns the Monova: its animator speed is 0 two frames later and back to 1 after 60
        // more frames.
        TestGame.Run(2);
        Assert.Equal(0f, monova.animator.speed);
        TestGame.Run(60);
        Assert.Equal(1f, monova.animator.speed);

        TestGame.Boot(1, 1, 7, 8);
        EnemyControl trail = Beside(Enemies(EnemyType.Trail)[0]);
        Attack();
        // Hitting the Trail leaves it at 3, and the player's health reads 7 afterwards.
        Assert.Equal(3, trail.health);
        Assert.Equal(7, Game.player.curHealth);
        // Unlike the same call on the MudMaw above, this hit with the final true argument does
        // take 1 health.
        trail.TakeDamage(Vector2.right, 1, trail.transform.position, true);
        Assert.Equal(2, trail.health);
    }

    [Fact]
    public void SlowPoisonAndFreezeWearOffAndPoisonNeverHeals()
    {
        TestGame.Boot(1, 0, 7, 8);
        EnemyControl[] maws = Enemies(EnemyType.MudMaw);
        // The status-effect animator is on the enemy's second child; its "status" integer is 3
        // while slowed, 4 while poisoned and 0 when clear.
        Animator status = maws[0].transform.GetChild(1).GetComponent<Animator>();
        // A slow to half speed for 0.5 seconds halves the animator speed, and 40 frames later
        // speed and status are back to normal.
        maws[0].ApplySlow(0.5f, 0.5f);
        TestGame.Run(2);
        Assert.Equal(0.5f, maws[0].animator.speed);
        Assert.Equal(3, status.GetInteger("status"));
        TestGame.Run(40);
        Assert.Equal(1f, maws[0].animator.speed);
        Assert.Equal(0, status.GetInteger("status"));

        // While frozen the maw does not move and is tinted cyan; 50 frames after the freeze it is
        // white again.
        maws[0].ApplyFreeze(0.5f);
        Vector3 at = maws[0].transform.position;
        TestGame.Run(20);
        Assert.Equal(at, maws[0].transform.position);
        Assert.Equal(Color.cyan, maws[0].render.color);
        TestGame.Run(30);
        Assert.Equal(Color.white, maws[0].render.color);

        // With minPoisonHealth at 1, six seconds of poison stop the first maw at 1 health. The
        // second maw starts at 0.5, below that floor, and stays at 0.5, so poison never raises
        // health to the floor.
        Game.roomManager.minPoisonHealth = 1;
        maws[1].health = 0.5f;
        maws[0].ApplyPoison(1f, 6f);
        maws[1].ApplyPoison(1f, 6f);
        TestGame.Run(300);
        Assert.Equal(4, status.GetInteger("status"));
        Assert.Equal(1, maws[0].health);
        Assert.Equal(0.5f, maws[1].health);
        // After 120 more frames the poison has ended and the status is clear.
        TestGame.Run(120);
        Assert.Equal(0, status.GetInteger("status"));
    }

    [Fact]
    public void DeathRollsTheDropTableAndTheDropIsPickedUp()
    {
        RoomManager rm = TestGame.Boot(1, 0, 7, 8);
        // A drop chance of 1 makes the kill below produce a drop to check.
        rm.dropChance = 1;
        EnemyControl maw = Beside(Enemies(EnemyType.MudMaw)[0]);
        maw.health = 1;
        Attack();
        Assert.Contains(Host.sounds, s => s.StartsWith("MudMaw Death"));
        TestGame.Run(30);
        // The test expects the destroyed enemy to compare equal to null once its death has run for
        // 30 frames.
        Assert.True(maw == null);
        SE_Item drop = One<SE_Item>();
        Assert.Equal("Drop", drop.name);
        Assert.Contains(drop.itemType, new[] { ItemType.Bomb, ItemType.Dart, ItemType.Heart });
        int bombs = Inventory.bombCount, bolts = Inventory.boltCount;
        // The drop is placed just right of the player and picked up by attacking it. Health is
        // lowered to 4 so a heart can show up as a rise, and the assert accepts any of the three
        // item kinds.
        float health = Game.player.curHealth = 4;
        Vector3 p = Game.player.transform.position;
        drop.transform.position = new Vector3(p.x + 0.16f, p.y, p.z);
        Attack();
        Assert.True(Inventory.bombCount > bombs || Inventory.boltCount > bolts || Game.player.curHealth > health);

        // Enum.Parse throws on an unknown name, so every drop-table entry must name an EnemyType.
        // The next assert requires exactly one entry per type, in the enum's declared order.
        Assert.All(DropContainer.Load().data, d => System.Enum.Parse(typeof(EnemyType), d.enemyType));
        Assert.Equal(System.Enum.GetNames(typeof(EnemyType)), DropContainer.Load().data.Select(d => d.enemyType));
        Game.player.curHealth = 2;
        // Even with dropChance at 0, ten rolls for a Bubble while the player has 2 health must
        // give between 6 and 10 drops after one frame.
        rm.dropChance = 0;
        for (int i = 0; i < 10; i++)
        {
            rm.TryDropItem(EnemyType.Bubble, Vector3.zero, 0);
        }
        TestGame.Run(1);
        Assert.InRange(Host.SceneObjects.Count(o => o.name == "Drop"), 6, 10);
    }

    [Fact]
    public void EnemiesSinkInWaterAndFallInPits()
    {
        RoomManager rm = TestGame.Boot(1, 0, 7, 8);
        EnemyControl[] maws = Enemies(EnemyType.MudMaw);
        // Both maws are moved to the same y at different x and put at depth 0; only maws[1] is
        // flagged trapSpawn.
        maws[0].transform.position = new Vector3(0.72f, -3.76f, 0);
        maws[1].transform.position = new Vector3(2.0f, -3.76f, 0);
        maws[1].trapSpawn = true;
        maws[0].SetDepth(0);
        maws[1].SetDepth(0);
        TestGame.Run(45);
        // Within 45 frames both are gone. The room's dead list must read true then false, and the
        // "Poof" sound must have played.
        Assert.True(maws[0] == null && maws[1] == null);
        Assert.Equal(new[] { true, false }, rm.enemyDeadList[rm.currentRoom]);
        Assert.Contains("Poof", Host.sounds);
    }

    [Fact]
    public void ContactAndShotsHurtThePlayerThroughDamagePlayer()
    {
        TestGame.Boot(1, 2, 7, 8);
        EnemyControl monova = Enemies(EnemyType.Monova)[0];
        // The Monova is moved to the origin, and the Pistil is put 0.48 to the right of the player
        // to fire one shot.
        monova.transform.position = Vector3.zero;
        EnemyControl pistil = Beside(Enemies(EnemyType.Pistil)[0], 0.48f);
        pistil.GetComponent<EB_Pistil>().FireShot();
        Assert.Equal(1, Count("Enemy Shot"));
        // Within 40 frames the shot has hit the player, bringing health to 7, and has been
        // removed.
        TestGame.Run(40);
        Assert.Equal(7, Game.player.curHealth);
        Assert.Equal(0, Count("Enemy Shot"));
        // After 60 frames the Monova is placed 0.04 from the player, and five frames of contact
        // bring health to 6.
        TestGame.Run(60);
        Beside(monova, 0.04f);
        TestGame.Run(5);
        Assert.Equal(6, Game.player.curHealth);
        Assert.Contains("Shot Hit", Host.sounds);
    }

    [Fact]
    public void EachBehaviourMovesAttacksOrDespawns()
    {
        TestGame.Boot(1, 0, 7, 8);
        EnemyControl maw = Enemies(EnemyType.MudMaw)[0];
        Vector3 start = maw.transform.position;
        TestGame.Run(120);
        Assert.NotEqual(start, maw.transform.position);
        // Movement must also set the animator's moveX or moveY, not only the position.
        Assert.NotEqual(0f, Mathf.Abs(maw.animator.GetFloat("moveX")) + Mathf.Abs(maw.animator.GetFloat("moveY")));

        TestGame.Boot(1, 1, 7, 8);
        TestGame.Run(120);
        Assert.True(Count("Trail Patch") > 0);
        // The Mushroom enemies come first and the Trail Patch objects after them, and at least one
        // patch exists, so Last picks a patch.
        EnemyControl patch = Enemies(EnemyType.Mushroom).Concat(Host.SceneObjects.Where(o => o.name.StartsWith("Trail Patch"))
            .Select(o => o.GetComponent<EnemyControl>())).Last();
        // A patch under the player slows it, and 30 frames later the patch itself is gone.
        patch.transform.position = Game.player.transform.position;
        TestGame.Run(3);
        Assert.Contains("Slow Inflict", Host.sounds);
        TestGame.Run(30);
        Assert.True(patch == null);

        TestGame.Boot(1, 2, 7, 8);
        EnemyControl pistil = Enemies(EnemyType.Pistil)[0];
        // Waits up to 600 frames for the Pistil to start charging, then 40 more for the shot
        // sound.
        for (int f = 0; f < 600 && !pistil.animator.GetBool("charge"); f++)
        {
            TestGame.Run(1);
        }
        TestGame.Run(40);
        Assert.Contains("Shot Fire", Host.sounds);

        TestGame.Boot(1, 2, 7, 8);
        EnemyControl monova = Enemies(EnemyType.Monova)[0];
        // The Pistil is killed so that only the Monova acts, and the Monova is put 0.64 to the
        // right of the player, facing it.
        Enemies(EnemyType.Pistil)[0].health = 0;
        Vector3 p = Game.player.transform.position;
        monova.transform.position = new Vector3(p.x + 0.64f, p.y, p.z);
        monova.direction = Vector2.left;
        bool charged = false;
        // Runs frame by frame until the animator state reaches 3, recording whether state 2 was
        // passed on the way.
        for (int f = 0; f < 300 && monova.animator.GetInteger("state") != 3; f++)
        {
            TestGame.Run(1);
            charged |= monova.animator.GetInteger("state") == 2;
        }
        Assert.True(charged);
        TestGame.Run(5);
        EyeBeam beam = One<EyeBeam>();
        // The beam's collider must be wider than the 0.64 gap, so it reaches the player and costs
        // health. Sixty frames later the beam is gone and the state is back to 0.
        Assert.True(beam.GetComponent<BoxCollider2D>().size.x > 0.64f);
        Assert.True(Game.player.curHealth < 8);
        TestGame.Run(60);
        Assert.True(beam == null);
        Assert.Equal(0, monova.animator.GetInteger("state"));

        TestGame.Boot(1, 3, 7, 8);
        EnemyControl bubble = Enemies(EnemyType.Bubble)[0];
        // Shortening the bubble's TimedLife to 0.2 seconds makes it despawn well within 60 frames.
        bubble.GetComponent<TimedLife>().time = 0.2f;
        TestGame.Run(60);
        Assert.True(bubble == null);
    }

    /// <summary>
    /// Jumps the animator straight to a state, so a test does not have to wait for the boss to
    /// choose that attack.
    /// </summary>
    private static void Play(Animator ani, string state, int frames)
    {
        ani.Play(state);
        TestGame.Run(frames);
    }

    [Fact]
    public void CrabBossFight()
    {
        TestGame.Boot(0, 0, 7, 8);
        Game.player.maxHealth = Game.player.curHealth = 999;
        CrabBoss crab = One<CrabBoss>();
        Animator ani = crab.GetComponent<Animator>();
        Assert.Equal(-0.48f, crab.transform.position.y, 3);
        // Waits up to 200 frames for the crab to choose an attack, whose number must lie between 5
        // and 7.
        for (int f = 0; f < 200 && ani.GetInteger("attack") < 5; f++)
        {
            TestGame.Run(1);
        }
        Assert.InRange(ani.GetInteger("attack"), 5, 7);

        Play(ani, "Slam Left", 32);
        // Angles measures each object's direction from a point offset from the crab, in degrees,
        // rounded and mapped into 0 to 360. For example, a direction of (-1, -0.364) gives an
        // atan2 of about -160, then +360 gives 200, and % 360 leaves 200.
        Vector3 origin = crab.transform.position + new Vector3(-0.14f, -0.4f, 0);
        float[] Angles(string name) => Host.SceneObjects.Where(o => o.name.StartsWith(name)).Select(o => o.transform.position - origin)
            .Select(d => (float)System.Math.Round(System.Math.Atan2(d.y, d.x) * 180 / System.Math.PI + 360) % 360).OrderBy(a => a).ToArray();
        // The left slam must spread three spike emitters at 200, 225 and 250 degrees, and clouds
        // at 200 and 250 only.
        Assert.Equal(new[] { 200f, 225f, 250f }, Angles("Spike Emitter"));
        Assert.Equal(new[] { 200f, 250f }, Angles("Cloud"));
        Play(ani, "Jump Charge", 90);
        Assert.Contains("Crab Land", Host.sounds);
        // Landing from the jump must leave exactly one entry in the boss spawn list.
        Assert.Single(Game.bossSpawnList);
        Play(ani, "Bubble Bomb", 90);
        Assert.Contains("Bubble Bomb Burst", Host.sounds);
        Play(ani, "Swipe", 30);
        Assert.Contains("Crab Swipe", Host.sounds);
        float y = crab.transform.position.y;
        Play(ani, "Step", 30);
        // One step moves the crab 0.16 down.
        Assert.Equal(y - 0.16f, crab.transform.position.y, 3);
        Vector3 before = crab.transform.position;
        TestGame.Run(90);
        Assert.NotEqual(before, crab.transform.position);

        crab.TakeHit(2, crab.transform.position);
        crab.TakeHit(2, crab.transform.position);
        // Two hits of 2 leave the crab at 28.
        Assert.Equal(28, crab.health);
        crab.health = 15;
        // At 15 health, 60 frames later the crab has moved to (1.44, -0.76), and a hit there costs
        // nothing.
        TestGame.Run(60);
        Assert.Equal(1.44f, crab.transform.position.x, 2);
        Assert.Equal(-0.76f, crab.transform.position.y, 2);
        crab.TakeHit(2, crab.transform.position);
        Assert.Equal(15, crab.health);
        TestGame.Run(90);
        // Ninety frames later room switch 1 is on. Shocking the crab turns it off within 5 frames,
        // and 600 frames after that room switch 2 is on.
        Assert.True(Game.CheckSwitch(SwitchType.Room, 1));
        crab.ShockCrab(1);
        TestGame.Run(5);
        Assert.False(Game.CheckSwitch(SwitchType.Room, 1));
        TestGame.Run(600);
        Assert.True(Game.CheckSwitch(SwitchType.Room, 2));
        Play(ani, "Bubble Spawn", 70);
        // A spawned Crab Bubble must be flagged trapSpawn.
        EnemyControl bubble = Host.SceneObjects.First(o => o.name.StartsWith("Crab Bubble")).GetComponent<EnemyControl>();
        Assert.True(bubble.trapSpawn);
        bubble.health = 0;
        TestGame.Run(2);

        // 150 frames after reaching 0 health the crab is gone, boss switch 2 is set but not boss
        // switch 1, and its bubbles are cleared. The remnant position recorded for the crab
        // matches the Crab Shell.
        crab.health = 0;
        TestGame.Run(150);
        Assert.True(crab == null);
        Assert.True(Game.CheckSwitch(SwitchType.Boss, 2));
        Assert.False(Game.CheckSwitch(SwitchType.Boss, 1));
        Assert.Equal(0, Count("Crab Bubble"));
        Vector3 shell = Host.SceneObjects.First(o => o.name.StartsWith("Crab Shell")).transform.position;
        Assert.Equal(shell, Game.GetRemenantPosition(2));
        // The player is moved before walking out to column 1 and back. The crab must not respawn,
        // and the shell must come back at the same place.
        Game.player.MyTransform = new Vector3(2.6f, -1.04f, 0);
        WalkTo(1);
        WalkTo(0);
        Assert.Equal(0, Host.SceneObjects.Count(o => o.GetComponent<CrabBoss>() != null));
        Assert.Equal(shell, Host.SceneObjects.First(o => o.name.StartsWith("Crab Shell")).transform.position);
    }

    [Theory]
    [InlineData(90)]
    [InlineData(5)]
    public void CrabRemnantStaysWhenThePlayerLeavesDuringTheDeath(int frames)
    {
        // The player leaves either 5 or 90 frames into the crab's death. Either way, after 150
        // frames the second AudioSource under Game.sound is playing, and on return the shell and
        // recorded remnant position match where the crab died.
        TestGame.Boot(0, 0, 7, 16);
        CrabBoss crab = One<CrabBoss>();
        Vector3 at = crab.transform.position;
        crab.health = 0;
        TestGame.Run(frames);
        WalkTo(1);
        TestGame.Run(150);
        Assert.True(Game.sound.GetComponentsInChildren<AudioSource>()[1].isPlaying);
        WalkTo(0);
        Assert.True(Game.CheckSwitch(SwitchType.Boss, 2));
        Assert.Equal(at, Game.GetRemenantPosition(2));
        Assert.Equal(at, Host.SceneObjects.First(o => o.name.StartsWith("Crab Shell")).transform.position);
    }

    [Fact]
    public void CrabAcrossTheLiveBoltIsShockedAndStunnedThenTheNextNodeComesOn()
    {
        TestGame.Boot(0, 0, 7, 8);
        Game.player.maxHealth = Game.player.curHealth = 999;
        CrabBoss crab = One<CrabBoss>();
        // At 15 health, 150 frames turn room switch 1 on.
        crab.health = 15;
        TestGame.Run(150);
        Assert.True(Game.CheckSwitch(SwitchType.Room, 1));
        // Two frames after the crab is placed at (0.8, -1.12) it has lost health, is stunned and
        // room switch 1 is off; 600 frames later room switch 2 is on.
        crab.transform.position = new Vector3(0.8f, -1.12f, 0);
        TestGame.Run(2);
        Assert.True(crab.health < 15);
        Assert.True(crab.GetComponent<Animator>().GetBool("stun"));
        Assert.False(Game.CheckSwitch(SwitchType.Room, 1));
        TestGame.Run(600);
        Assert.True(Game.CheckSwitch(SwitchType.Room, 2));
    }

    [Fact]
    public void JellyBossOpensChargesBreaksAndDies()
    {
        TestGame.Boot(1, 5, 7, 8);
        MedusaBoss boss = One<MedusaBoss>();
        JellyNode[] nodes = Host.SceneObjects.Select(o => o.GetComponent<JellyNode>()).Where(n => n != null).ToArray();
        // The jelly room has four nodes and 16 sparks.
        Assert.Equal(4, nodes.Length);
        Assert.Equal(16, Count("Jelly Spark"));
        // The first hit of 3 takes the boss to 12 and deploys the nodes. After 100 frames all four
        // are extended, charged and collidable, and all 16 arcs are live.
        boss.TakeHit(3, boss.transform.position);
        Assert.Equal(12, boss.health);
        Assert.Contains(Host.sounds, n => n.StartsWith("Node Deploy"));
        TestGame.Run(100);
        Assert.All(nodes, n => Assert.True(n.extend && n.charged && n.GetComponent<BoxCollider2D>().enabled));
        Assert.Equal(16, Host.SceneObjects.Count(o => o.name == "Arc" && o.GetComponent<BoxCollider2D>().enabled));
        // While the nodes are charged, a body hit does no damage.
        boss.TakeHit(3, boss.transform.position);
        Assert.Equal(12, boss.health);

        // One hit on each node uncharges them all, and the next body hit of 3 takes the boss to 9.
        foreach (JellyNode n in nodes)
        {
            n.TakeHit(1, n.transform.position);
        }
        TestGame.Run(2);
        Assert.All(nodes, n => Assert.False(n.charged));
        boss.TakeHit(3, boss.transform.position);
        Assert.Equal(9, boss.health);
        TestGame.Run(40);
        // Forty frames later another body hit removes every spark within 2 frames, and 30 frames
        // after that the nodes have started to move.
        boss.TakeHit(3, boss.transform.position);
        TestGame.Run(2);
        Assert.Equal(0, Count("Jelly Spark"));
        Vector3 at = nodes[0].transform.position;
        TestGame.Run(30);
        Assert.NotEqual(at, nodes[0].transform.position);

        TestGame.Run(30);
        // A final hit of 6 destroys the boss and its nodes within 2 frames and sets boss switch 3.
        boss.TakeHit(6, boss.transform.position);
        TestGame.Run(2);
        Assert.True(boss == null && nodes[0] == null);
        Assert.True(Game.CheckSwitch(SwitchType.Boss, 3));
    }

    [Fact]
    public void JellyBossIsBeatenByStabbingTheNodesInTurnThenTheBody()
    {
        TestGame.Boot(1, 5, 7, 8);
        MedusaBoss boss = One<MedusaBoss>();
        JellyNode[] nodes = Host.SceneObjects.Select(o => o.GetComponent<JellyNode>()).Where(n => n != null).ToArray();
        // The opening moves and first attack are made only through input, putting the player where
        // repeated attacks reach the nodes.
        TestGame.Run(6, "X Axis=1");
        TestGame.Run(2, "Y Axis=1");
        TestGame.Run(1, "Attack");
        TestGame.Run(10);
        TestGame.Run(34, "Y Axis=-1");
        TestGame.Run(1, "Y Axis=1");
        TestGame.Run(60);
        // Attacks every 20 frames, for up to 1200 frames, until no node is charged.
        for (int f = 0; f < 1200 && nodes.Any(n => n.charged); f += 20)
        {
            TestGame.Run(1, "Attack");
            TestGame.Run(19);
        }
        // The player then moves up for 33 frames and attacks every 30 frames, for up to 600
        // frames, until the boss is gone.
        TestGame.Run(33, "Y Axis=1");
        for (int f = 0; f < 600 && boss != null; f += 30)
        {
            TestGame.Run(1, "Attack");
            TestGame.Run(29);
        }
        Assert.True(boss == null);
        Assert.True(Game.CheckSwitch(SwitchType.Boss, 3));
    }
}
