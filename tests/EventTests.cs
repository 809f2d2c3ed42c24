/*
 * Drives the room events of one level through the running game and checks their switches,
 * colliders, animators, sounds and game state. Each test boots at a position with TestGame.Boot,
 * feeds timed input through TestGame.Run, and reads results back through the helpers. Find, Solid
 * and Room read scene objects and room switches, and Attack is the shared input sequence for
 * striking whatever the player faces. A test may call Boot again part way through to start over,
 * and the second half then works from fresh objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The existing room events in room row 2, driven from the start.
/// </summary>
[Collection("Game")]
public class EventTests
{
    /// <summary>
    /// Looks up a scene object by exact name; First throws if nothing matches, so a missing object
    /// fails the test at the lookup.
    /// </summary>
    static GameObject Find(string name)
    {
        return Host.SceneObjects.First(o => o.name == name);
    }

    /// <summary>
    /// An event object counts as solid when the BoxCollider2D on its first child is enabled, so the
    /// object needs at least one child carrying that collider.
    /// </summary>
    static bool Solid(string name)
    {
        return Find(name).transform.GetChild(0).GetComponent<BoxCollider2D>().enabled;
    }

    static bool Room(int index)
    {
        return Game.CheckSwitch(SwitchType.Room, index);
    }

    /// <summary>
    /// Turns toward face for 2 frames, idles 10 so the input settles, holds Attack for 5 frames,
    /// then waits 30 for the hit to land, 47 frames in all.
    /// </summary>
    static void Attack(string face)
    {
        TestGame.Run(2, face);
        TestGame.Run(10);
        TestGame.Run(5, "Attack");
        TestGame.Run(30);
    }

    [Fact]
    public void ToggleSwitchHitByTheDaggerWritesItsLinkedTargets()
    {
        TestGame.Boot(2, 0, 4, 3);
        Attack("X Axis=1");
        // One hit on the toggle writes both linked room switches together, and a second hit clears
        // both.
        Assert.True(Room(1) && Room(2));
        Assert.True(Solid("Toggle Block"));
        Attack("X Axis=1");
        Assert.False(Room(1) || Room(2));
    }

    [Fact]
    public void ButtonWritesItsSwitchAndRaisesItsBlock()
    {
        TestGame.Boot(2, 0, 4, 3);
        Assert.False(Solid("Button Block"));
        // Pressing the button directly, rather than walking onto it, keeps the test to the
        // button's own logic.
        Find("Button(Clone)").GetComponent<SE_Button>().HitSwitch();
        TestGame.Run(2);
        Assert.True(Room(6) && Solid("Button Block"));
        Assert.True(Find("Button(Clone)").GetComponent<Animator>().GetBool("on"));
        Assert.Contains("Button Hit", Host.sounds);

        // An inverse toggle is up while its switch is true, and each hit flips the switch.
        SE_Button button = Find("Button(Clone)").GetComponent<SE_Button>();
        // The flags are set after Boot, so one frame runs before the next hit; switch 6 is still
        // true from the first press, and the following hit flips it to false.
        button.inverse = button.toggle = true;
        TestGame.Run(1);
        button.HitSwitch();
        TestGame.Run(2);
        Assert.False(Room(6));
        button.HitSwitch();
        TestGame.Run(2);
        Assert.True(Room(6));
    }

    [Fact]
    public void TimedSwitchLowersAReverseBlockUntilItRunsOut()
    {
        TestGame.Boot(2, 0, 9, 3);
        // The reverse block stands while its switch is off and drops when the switch turns on.
        Assert.True(Solid("Timed Block"));
        Attack("X Axis=1");
        Assert.True(Room(3));
        Assert.False(Solid("Timed Block"));
        // A lowered block sits at the depth of floor 0.
        Assert.Equal(Game.GetFloorDepth(0), Find("Timed Block").transform.position.z);
        // The 120 frames outlast the switch's timer, so switch 3 returns to false and the block
        // stands again.
        TestGame.Run(120);
        Assert.False(Room(3));
        Assert.True(Solid("Timed Block"));

        // A timed toggle turned on again runs its whole time again.
        SE_Switch timed = Find("Timed Switch").GetComponent<SE_Switch>();
        timed.toggle = true;
        Attack("X Axis=1");
        Assert.True(Room(3));
        // At this point the attack has just turned the switch back on, and 30 frames later it
        // still holds.
        TestGame.Run(30);
        Assert.True(Room(3));

        // An inverse switch is on while its entry is false, and its timer writes true.
        TestGame.Boot(2, 0, 9, 3);
        timed = Find("Timed Switch").GetComponent<SE_Switch>();
        timed.inverse = true;
        // Left alone for 150 frames, the inverse switch's timer has already written true.
        TestGame.Run(150);
        Assert.True(Room(3));
        Attack("X Axis=1");
        Assert.False(Room(3));
        Assert.True(timed.GetComponent<Animator>().GetBool("on"));
        // Once the timer runs out after the hit, the entry is true again.
        TestGame.Run(120);
        Assert.True(Room(3));
    }

    [Fact]
    public void ChestOpensOnceInItsEventModeAndGivesItsKey()
    {
        TestGame.Boot(2, 1, 4, 2);
        // Facing up opens the chest, which enters event mode at once and grants the key and item
        // switch 0 in the same step.
        Attack("Y Axis=1");
        Assert.Equal(GameState.EventMode, Game.gameState);
        Assert.Equal(1, Game.dungeon0Keys);
        Assert.True(Game.CheckSwitch(SwitchType.Item, 0));
        TestGame.Run(60);
        Assert.Equal(GameState.Play, Game.gameState);
        // Leaving event mode restores normal time scale as well as the Play state.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Get Key", Host.sounds);
        Attack("Y Axis=1");
        // The second attack still yields one key because the item switch records the chest as
        // opened.
        Assert.Equal(1, Game.dungeon0Keys);
    }

    [Fact]
    public void ChestItemsAndListener()
    {
        TestGame.Boot(2, 1, 9, 3);
        Assert.False(Find("Hidden Chest").GetComponent<SpriteRenderer>().enabled);
        // Striking the switch in this room makes the hidden chest's sprite visible, with a Poof
        // sound.
        Attack("X Axis=1");
        Assert.True(Find("Hidden Chest").GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("Poof", Host.sounds);
        int bombs = Inventory.bombCount, bolts = Inventory.boltCount;
        // Opening these chests directly skips the attack input; each adds to the inventory at
        // once, +5 bombs and +5 bolts here.
        Find("Bomb Chest").GetComponent<SE_Chest>().OpenChest();
        Find("Dart Chest").GetComponent<SE_Chest>().OpenChest();
        Find("BeetleItem Chest").GetComponent<SE_Chest>().OpenChest();
        Assert.Equal(bombs + 5, Inventory.bombCount);
        Assert.Equal(bolts + 5, Inventory.boltCount);
        Assert.True(Inventory.hasBeetle);
        TestGame.Run(70);
        Assert.Equal(GameState.Play, Game.gameState);
        // A chest already opened returns false from OpenChest.
        Assert.False(Find("Bomb Chest").GetComponent<SE_Chest>().OpenChest());
        Find("ManifestorItem Chest").GetComponent<SE_Chest>().OpenChest();
        TestGame.Run(70);
        Assert.True(Inventory.hasManafestor);
        // Unlike the other chests, this item's event ends in the Menu state rather than back in
        // Play.
        Assert.Equal(GameState.Menu, Game.gameState);
    }

    [Fact]
    public void EnemyDoorsCloseOnEnemiesAndOpenWhenTheRoomIsClear()
    {
        RoomManager rm = TestGame.Boot(2, 2, 6, 2);
        // After 60 frames with enemies present, both doors have closed.
        TestGame.Run(60);
        Assert.True(Solid("Left Door") && Solid("Right Door"));
        Assert.Contains("Door Close", Host.sounds);
        TestGame.Run(60, "X Axis=-1");
        Assert.Equal(rm.area.GetRoom(4, 4), rm.currentRoom);
        // The enemy is both marked dead in the room's list and destroyed, so the clear check sees
        // the room as empty.
        rm.enemyDeadList[rm.currentRoom][0] = true;
        Object.Destroy(Host.SceneObjects.First(o => o.GetComponent<EnemyControl>() != null));
        TestGame.Run(90);
        Assert.False(Solid("Left Door"));
        Assert.True(Room(1));
        // Clearing the room opens the door, sets room switch 1 and shows the reward chest.
        Assert.True(Find("Reward Chest").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void EnemyClearSwitchLeavesTheStatueRoomAlone()
    {
        TestGame.Boot(2, 2, 6, 8);
        // Health 0 lets the enemy die through its own update instead of being destroyed by the
        // test.
        Host.SceneObjects.First(o => o.GetComponent<EnemyControl>() != null).GetComponent<EnemyControl>().health = 0;
        TestGame.Run(90);
        Assert.True(Room(1));
        TestGame.Run(150, "X Axis=1");
        TestGame.Run(120);
        // After the walk right and the wait, the player is in room 2,3, where switch 1 reads false
        // and no statue shot exists.
        Assert.Equal("Room 2,3", Game.roomManager.currentRoom.name);
        Assert.False(Room(1));
        Assert.DoesNotContain(Host.SceneObjects, o => o.name == "Statue Shot(Clone)");
    }

    [Fact]
    public void EnemyDoorRoomStillOpensOnAKillAfterAWait()
    {
        TestGame.Boot(2, 2, 6, 2);
        // Raised health lets the player survive 1500 frames of contact damage while the doors stay
        // shut.
        Game.player.maxHealth = Game.player.curHealth = 99;
        TestGame.Run(1500);
        Assert.True(Solid("Left Door"));
        EnemyControl enemy = Host.SceneObjects.First(o => o.GetComponent<EnemyControl>() != null).GetComponent<EnemyControl>();
        enemy.moveSpeed = 0;
        // The loop stops early when enemy compares equal to null, which is how Unity reports a
        // destroyed object; five attempts at most.
        for (int i = 0; i < 5 && enemy != null; i++)
        {
            Vector3 p = Game.player.transform.position;
            // With moveSpeed zeroed, the enemy is placed 0.16 to the right of the player each
            // round so the rightward attack connects.
            enemy.transform.position = new Vector3(p.x + 0.16f, p.y, p.z);
            Attack("X Axis=1");
        }
        TestGame.Run(90);
        Assert.False(Solid("Left Door") || Solid("Right Door"));
    }

    [Fact]
    public void SwitchDoorLetsThePlayerThroughWhileItsSwitchHolds()
    {
        RoomManager rm = TestGame.Boot(2, 0, 4, 3);
        TestGame.Run(30, "Y Axis=-1");
        TestGame.Run(200, "X Axis=1");
        // Without the switch, the closed door keeps the player in the room at area cell (4, 0).
        Assert.Equal(rm.area.GetRoom(4, 0), rm.currentRoom);
        Assert.True(Solid("Right Door"));
        // Booting again starts over, and this time the attack opens the door so the same walk
        // reaches (4, 2).
        rm = TestGame.Boot(2, 0, 4, 3);
        Attack("X Axis=1");
        Assert.False(Solid("Right Door"));
        TestGame.Run(30, "Y Axis=-1");
        TestGame.Run(200, "X Axis=1");
        Assert.Equal(rm.area.GetRoom(4, 2), rm.currentRoom);
    }

    [Fact]
    public void BombBreaksTheWallWhichStaysBroken()
    {
        // Walked in from (2,4), the player is held in front of the wall, which it bombs facing up.
        RoomManager rm = TestGame.Boot(2, 4, 7, 1);
        TestGame.Run(150, "X Axis=-1");
        Assert.Equal(rm.area.GetRoom(4, 6), rm.currentRoom);
        Assert.Equal(GameState.Play, Game.gameState);
        TestGame.Run(1, "Y Axis=1");
        // Item2 is the input used here to place the bomb.
        TestGame.Run(5, "Item2");
        TestGame.Run(150);
        Assert.True(Game.CheckSwitch(SwitchType.BombWall, 0));
        // The wall's own collider and its child's collider both have to be off.
        Assert.False(Find("Bomb Wall").GetComponent<BoxCollider2D>().enabled || Solid("Bomb Wall"));
        TestGame.Run(150, "X Axis=1");
        Assert.Equal(rm.area.GetRoom(4, 8), rm.currentRoom);
        // Leaving and coming back rebuilds the room, so the wall stays broken only through the
        // stored BombWall switch.
        TestGame.Run(150, "X Axis=-1");
        Assert.Equal(rm.area.GetRoom(4, 6), rm.currentRoom);
        Assert.False(Solid("Bomb Wall"));
        Assert.True(Find("Bomb Wall").GetComponent<Animator>().GetBool("broken"));
    }

    [Fact]
    public void PlatesOfTheRoomLeftDoNotWriteIntoTheNextRoom()
    {
        TestGame.Boot(2, 3, 6, 14);
        TestGame.Run(2, "X Axis=1");
        TestGame.Run(10);
        TestGame.Run(5, "Item2");
        TestGame.Run(30, "X Axis=-1");
        TestGame.Run(150);
        TestGame.Run(150, "X Axis=1");
        Assert.True(Room(2));
        TestGame.Run(150, "X Axis=-1");
        // Room switch 2 was true back in the first room, but once the player is in room 2,3 it
        // reads false.
        Assert.Equal("Room 2,3", Game.roomManager.currentRoom.name);
        Assert.False(Room(2));
    }

    [Fact]
    public void TimersGateHoldAndLatchTheirInputs()
    {
        TestGame.Boot(2, 0, 4, 3);
        // One attack on the toggle sets switches 7 and 8 but not 4.
        Attack("X Axis=1");
        Assert.True(Room(7) && Room(8));
        Assert.False(Room(4));
        // A Damage hit on the timed switch sets 4 and clears 8 within one frame.
        Find("Timed Switch").GetComponent<SE_Switch>().HitSwitch(SwitchEvent.Damage);
        TestGame.Run(1);
        Assert.True(Room(4));
        Assert.False(Room(8));
        Assert.True(Find("Puzzle Switch").GetComponent<Animator>().GetBool("on"));
        Find("Toggle Switch").GetComponent<SE_Switch>().HitSwitch(SwitchEvent.Damage);
        TestGame.Run(1);
        // Clearing switch 1 leaves 7 up for the moment; it drops some time within the next 40
        // frames.
        Assert.False(Room(1));
        Assert.True(Room(7));
        TestGame.Run(40);
        Assert.False(Room(7));
        TestGame.Run(120);
        // After the timed switch runs out, 3 is false but 4 stays true, so 4 holds its value once
        // set.
        Assert.False(Room(3));
        Assert.True(Room(4));
    }

    [Fact]
    public void TrapStatueFiresDownOnlyWhileItsSwitchIsOn()
    {
        TestGame.Boot(2, 3, 6, 2);
        TestGame.Run(120);
        // While the switch is off, 120 frames pass with no shot.
        Assert.DoesNotContain(Host.SceneObjects, o => o.name == "Statue Shot(Clone)");
        Attack("X Axis=1");
        TestGame.Run(45);
        Projectile shot = Find("Statue Shot(Clone)").GetComponent<Projectile>();
        // Once the switch is on, the statue fires straight down, and the shot is already below the
        // statue.
        Assert.Equal(new Vector2(0, -1), shot.Direction);
        Assert.True(shot.transform.position.y < Find("Statue").transform.position.y);
        Attack("X Axis=1");
        TestGame.Run(120);
        // The second hit turns the switch off, and 120 frames later no shot is left in the scene.
        Assert.DoesNotContain(Host.SceneObjects, o => o.name == "Statue Shot(Clone)");
    }

    [Fact]
    public void PlatesFollowWhatStandsOnThemAndSpikesRise()
    {
        TestGame.Boot(2, 4, 7, 4);
        TestGame.Run(30);
        // Whatever starts on the plates holds switches 1, 2 and 4 after 30 frames, and 30 more
        // frames open the right door.
        Assert.True(Room(1) && Room(2) && Room(4));
        TestGame.Run(30);
        Assert.False(Solid("Right Door"));
        TestGame.Run(40, "X Axis=1");
        // Walking off the plate clears switch 1, and hitting the block switch clears switch 2.
        Assert.False(Room(1));
        Find("Block Switch").GetComponent<SE_Switch>().HitSwitch(SwitchEvent.Damage);
        TestGame.Run(30);
        Assert.False(Room(2));

        TestGame.Boot(2, 4, 9, 6);
        TestGame.Run(12, "Y Axis=-1");
        TestGame.Run(20);
        // Stepping down onto the spikes costs one health point, and a second point is lost as the
        // spikes rise again.
        Assert.Equal(8, Game.player.curHealth);
        TestGame.Run(30);
        Assert.Equal(7, Game.player.curHealth);
        Assert.Contains("Spike Up", Host.sounds);
    }

    [Fact]
    public void PlatformsLoopGoBackAndForthAndFollowTheirSwitch()
    {
        TestGame.Boot(2, 5, 11, 2);
        Transform loop = Find("Loop").transform, back = Find("BackForth").transform, driven = Find("Driven").transform;
        float driven0 = driven.position.y, backMin = 99, backMax = -99;
        bool lastNode = false;
        for (int i = 0; i < 400; i++)
        {
            TestGame.Run(1);
            // The 0.01 tolerance on both axes records whether the loop ever passed through its
            // node at (15.76, -5.2).
            lastNode |= Mathf.Abs(loop.position.x - 15.76f) < 0.01f && Mathf.Abs(loop.position.y + 5.2f) < 0.01f;
            backMin = Mathf.Min(backMin, back.position.x);
            backMax = Mathf.Max(backMax, back.position.x);
        }
        Assert.True(lastNode);
        Assert.Equal(14.96f, backMin, 2);
        Assert.Equal(15.76f, backMax, 2);
        // The driven platform stays still until room switch 1 turns on, then settles at y = -6.
        Assert.Equal(driven0, driven.position.y);
        Assert.Contains("Platform Start", Host.sounds);
        Assert.Contains("Platform Pass", Host.sounds);
        Game.UpdateSwitch(SwitchType.Room, 1, true);
        TestGame.Run(150);
        Assert.Equal(-6f, driven.position.y, 2);
        Assert.Contains("Platform Stop", Host.sounds);
    }

    [Fact]
    public void PlatformWaitsForThePlayerInItsWay()
    {
        TestGame.Boot(2, 5, 8, 6);
        Transform back = Find("BackForth").transform;
        float player = Game.player.transform.position.x;
        for (int i = 0; i < 180; i++)
        {
            TestGame.Run(1);
            // For all 180 frames the platform stays more than 0.14 left of the player, so it waits
            // instead of pushing.
            Assert.True(back.position.x < player - 0.14f);
        }
        TestGame.Run(12, "Y Axis=-1");
        TestGame.Run(60);
        // After the player steps down out of its path, the platform moves past the player's x.
        Assert.True(back.position.x > player);
    }
}
