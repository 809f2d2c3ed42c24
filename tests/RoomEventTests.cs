/*
 * Tests for the room events in row 3: item pickups and drops, fire, steam, spikes, stairs, locked
 * doors, room changes, ambushes, lightning, sounds, turrets, lasers, listeners and switch gating.
 * Each test boots at a room and tile and drives the player with inputs, or sets switches through
 * Game.UpdateSwitch. It then checks health, keys, switches, the current room and which event
 * objects are live. The All and Named helpers see only objects active in the hierarchy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The newer room events, in room row 3 (see assets/TrapRooms.cs).
/// </summary>
[Collection("Game")]
public class RoomEventTests
{
    static PlayerControl P { get { return Game.player; } }

    static T[] All<T>() where T : Component
    {
        // Objects hidden or disabled by an event are left out, so items already taken no longer
        // count.
        return Host.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    static T Named<T>(string name) where T : Component
    {
        // First throws if no active object of that type has the name.
        return All<T>().First(c => c.name == name);
    }

    static void StabRight()
    {
        // One frame of right input turns the player right before the stab. The 20 frames after it
        // let the hit land.
        TestGame.Run(1, "X Axis=1");
        TestGame.Run(1, "Attack");
        TestGame.Run(20);
    }

    [Fact]
    public void StabPicksUpItemAndRecordsIt()
    {
        TestGame.Boot(3, 0, 4, 3);
        StabRight();
        // Stabbing the key picks it up. The key count and item switch 40 both record it, and the
        // key object is no longer live.
        Assert.Equal(1, Game.dungeon0Keys);
        Assert.True(Game.CheckSwitch(SwitchType.Item, 40));
        Assert.DoesNotContain(All<SE_Item>(), i => i.name == "Key");
    }

    [Fact]
    public void DroppedHeartIsPickedUpAndNotRecorded()
    {
        TestGame.Boot(3, 3, 6, 3);
        P.curHealth = 2;
        // A MudMaw drop next to the player appears as "Drop" with the "Clear" tag. Health 2 leaves
        // room for the heart to add one.
        Game.roomManager.TryDropItem(EnemyType.MudMaw, P.transform.position + new Vector3(0.16f, 0, 0), 0);
        SE_Item drop = Named<SE_Item>("Drop");
        Assert.Equal("Clear", drop.tag);
        StabRight();
        Assert.Equal(3, P.curHealth);
        Assert.True(drop == null);
        // The heart is picked up and destroyed, but no item switch is set, so drops are not
        // recorded like placed items.
        Assert.DoesNotContain(true, Game.ItemSwitches);
    }

    [Fact]
    public void FireTrapBurnsAfterItsDelay()
    {
        TestGame.Boot(3, 3, 3, 1);
        // The trap stays dark for 29 frames and shows four flames on frame 30. Walking right into
        // them then costs one health.
        TestGame.Run(29);
        Assert.Empty(All<TrapFlame>());
        TestGame.Run(1);
        Assert.Equal(4, All<TrapFlame>().Length);
        TestGame.Run(18, "X Axis=1");
        Assert.Equal(7, P.curHealth);
    }

    [Fact]
    public void SteamJetReachesThePlayer()
    {
        TestGame.Boot(3, 3, 9, 6);
        // The jet has not reached the player by frame 160 and has by frame 190.
        TestGame.Run(160);
        Assert.Equal(8, P.curHealth);
        TestGame.Run(30);
        Assert.Equal(7, P.curHealth);
    }

    [Fact]
    public void SpikesRiseWithTheirSwitch()
    {
        TestGame.Boot(3, 5, 6, 1);
        TestGame.Run(10);
        Assert.Equal(8, P.curHealth);
        // Setting room switch 1 raises the spikes under the player, and one health is lost within
        // 10 frames.
        Game.UpdateSwitch(SwitchType.Room, 1, true);
        TestGame.Run(10);
        Assert.Equal(7, P.curHealth);
    }

    [Fact]
    public void StairsMoveThePlayerUp()
    {
        TestGame.Boot(3, 2, 6, 5);
        TestGame.Run(40, "X Axis=1");
        Assert.Equal(1, P.floor);
        // On floor 1 the player's z matches Game.GetGobalDepth for that floor, to three decimal
        // places.
        Assert.Equal(Game.GetGobalDepth(P.transform.position, 1), P.transform.position.z, 3);
    }

    [Fact]
    public void StairsDownOnFloorOneLeadBackOutOfTheRoom()
    {
        TestGame.Boot(3, 2, 6, 5);
        TestGame.Run(40, "X Axis=1");
        Assert.Equal(1, P.floor);
        // Walking on down the stairs brings the player back to floor 0 and into the room returned
        // by GetRoom(6, 6).
        TestGame.Run(140, "X Axis=1");
        Assert.Equal(0, P.floor);
        Assert.Same(Game.roomManager.area.GetRoom(6, 6), Game.roomManager.currentRoom);
    }

    [Fact]
    public void KeyOpensLockedDoorForGood()
    {
        TestGame.Boot(3, 0, 6, 14);
        Game.dungeon0Keys = 1;
        TestGame.Run(60, "X Axis=1");
        // Walking into the door spends the key and records area switch 40. The player ends up
        // outside GetRoom(6, 0).
        Assert.Equal(0, Game.dungeon0Keys);
        Assert.True(Game.CheckSwitch(SwitchType.Area, 40));
        Assert.NotEqual(Game.roomManager.area.GetRoom(6, 0), Game.roomManager.currentRoom);
    }

    [Fact]
    public void RoomChangeWalksOutAndRoomEnterWalksIn()
    {
        TestGame.Boot(3, 1, 6, 14);
        TestGame.Run(25, "X Axis=1");
        // Twenty-five frames of walking reach the edge and start Transit. Play returns within 100
        // frames, with the player in GetRoom(6, 4).
        Assert.Equal(GameState.Transit, Game.gameState);
        TestGame.Run(100);
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.Same(Game.roomManager.area.GetRoom(6, 4), Game.roomManager.currentRoom);
        // Exit walk 0.32, scroll 0.192, enter walk 0.32 from where the change started.
        Assert.Equal(6.23f, P.transform.position.x, 2);
    }

    [Fact]
    public void RoomChangeLetsAPlayerWalkingInCrossIt()
    {
        TestGame.Boot(3, 2, 6, 2);
        // The player walks left for 250 frames from (3,2), crosses a room change and ends in
        // GetRoom(6, 2) with x below 4.
        TestGame.Run(250, "X Axis=-1");
        Assert.Same(Game.roomManager.area.GetRoom(6, 2), Game.roomManager.currentRoom);
        Assert.True(P.transform.position.x < 4f);
    }

    [Fact]
    public void AmbushSpawnsWaveAndReportsItsEnd()
    {
        TestGame.Boot(3, 5, 6, 11);
        StabRight();
        // The stab starts the ambush. It spawns one trapSpawn enemy, sets room switch 1 and
        // disables the fruit's collider while the wave lives.
        EnemyControl[] wave = All<EnemyControl>().Where(e => e.trapSpawn).ToArray();
        Assert.Single(wave);
        Assert.True(Game.CheckSwitch(SwitchType.Room, 1));
        Assert.False(Named<SE_Item>("Fruit").GetComponent<BoxCollider2D>().enabled);
        foreach (EnemyControl e in wave)
        {
            Object.Destroy(e.gameObject);
        }
        // Two frames after the wave is destroyed, switch 1 is cleared and switch 2 set, and the
        // fruit can be collected again.
        TestGame.Run(2);
        Assert.False(Game.CheckSwitch(SwitchType.Room, 1));
        Assert.True(Game.CheckSwitch(SwitchType.Room, 2));
        Assert.True(Named<SE_Item>("Fruit").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void PoweredLightningStrikesSwitchAndShocksPlayer()
    {
        TestGame.Boot(3, 3, 6, 13);
        TestGame.Run(5);
        Assert.False(Game.CheckSwitch(SwitchType.Room, 3));
        StabRight();
        Assert.True(Game.CheckSwitch(SwitchType.Room, 3));
        // The log is cleared so that only sounds made after the switch is powered are counted.
        // "Power On" must appear exactly once.
        Host.sounds.Clear();
        TestGame.Run(24, "X Axis=-1");
        Assert.Equal(7, P.curHealth);
        Assert.Contains("Lightning Shock", Host.sounds);
        Assert.Single(Host.sounds, "Power On");
    }

    [Fact]
    public void SoundPlaysOnceAfterItsSwitch()
    {
        TestGame.Boot(3, 5, 6, 11);
        Game.UpdateSwitch(SwitchType.Room, 2, true);
        // The sound waits after its switch is set: none by frame 29, and one "Solved" by frame 89.
        TestGame.Run(29);
        Assert.DoesNotContain("Solved", Host.sounds);
        TestGame.Run(60);
        Assert.Single(Host.sounds, "Solved");
    }

    [Fact]
    public void TurretShotHomesOnThePlayer()
    {
        TestGame.Boot(3, 5, 6, 11);
        TestGame.Run(60);
        Assert.Empty(All<Projectile>());
        Game.UpdateSwitch(SwitchType.Room, 1, true);
        // No shot comes while room switch 1 is off. After it is set, one shot appears within 62
        // frames.
        TestGame.Run(62);
        Assert.Single(All<Projectile>());
        // The player is moved 0.3 right after the shot is fired. The shot still hits within 150
        // frames, so it follows the player.
        P.MovePlayer(new Vector3(0.3f, 0, 0), false);
        TestGame.Run(150);
        Assert.Equal(7, P.curHealth);
    }

    [Fact]
    public void ReceptorTurnsLaserOntoSwitchAndPlayer()
    {
        TestGame.Boot(3, 4, 8, 2);
        TestGame.Run(30);
        // The receptor sets room switch 3 within 30 frames. Its redirected beam points down and
        // shocks the player, who walks right into it.
        Assert.True(Game.CheckSwitch(SwitchType.Room, 3));
        BeamControl down = All<BeamControl>().Single(b => b.redirect);
        Assert.Equal(new Vector2(0, -1), down.direction);
        TestGame.Run(24, "X Axis=1");
        Assert.Equal(7, P.curHealth);
    }

    [Fact]
    public void TakenItemsStayGoneAndListenersShowLate()
    {
        TestGame.Boot(3, 0, 4, 3);
        // Item switch 40 is set before the restart, so the key is not respawned.
        Game.UpdateSwitch(SwitchType.Item, 40, true);
        Game.roomManager.Restart();
        TestGame.Run(1);
        Assert.DoesNotContain(All<SE_Item>(), i => i.name == "Key");
        // The listener item stays invisible until area switch 40 is set, and shows one frame
        // later.
        SE_Item hidden = All<SE_Item>().Single(i => i.useListener);
        Assert.False(hidden.GetComponent<SpriteRenderer>().enabled);
        Game.UpdateSwitch(SwitchType.Area, 40, true);
        TestGame.Run(1);
        Assert.True(hidden.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void DoorsNeedAKeyOfTheirDungeonAndEnterNeedsItsConditions()
    {
        // Walked in from (3,1) with no key, the player is held in front of the door.
        TestGame.Boot(3, 1, 6, 1);
        TestGame.Run(150, "X Axis=-1");
        Assert.Equal(Game.roomManager.area.GetRoom(6, 0), Game.roomManager.currentRoom);
        // With no key the player is held at x 2.79 in front of the door.
        Assert.Equal(2.79f, P.transform.position.x, 2);
        // The door is set to dungeon 1 and one dungeon-0 key is given. The key is not spent,
        // because the keys must match the door's dungeon.
        Named<SE_LockedDoor>("Key Door").dungeonNumber = 1;
        Game.dungeon0Keys = 1;
        TestGame.Run(10, "X Axis=-1");
        Assert.Equal(1, Game.dungeon0Keys);

        TestGame.Boot(3, 1, 6, 14);
        // The room's event data is changed in place, so the finally block sets useSwitch back even
        // if an assertion fails.
        Game.roomManager.area.GetRoom(6, 4).eventDataList.OfType<SED_RoomEnter>().Single().useSwitch = true;
        try
        {
            TestGame.Run(25, "X Axis=1");
            TestGame.Run(100);
            // With its condition switch unset, the enter walk does not run, and the player stops
            // at 5.91 instead of the 6.23 of the room-change test.
            Assert.Equal(5.91f, P.transform.position.x, 2);
        }
        finally
        {
            Game.roomManager.area.GetRoom(6, 4).eventDataList.OfType<SED_RoomEnter>().Single().useSwitch = false;
        }
    }

    [Fact]
    public void GatedTrapsWaitForTheirSwitch()
    {
        TestGame.Boot(3, 3, 3, 1);
        SE_FireTrap fire = All<SE_FireTrap>().Single();
        // The fire trap is gated on room switch 5. No flames appear in 60 frames, and four appear
        // within 31 frames after the switch is set.
        fire.useSwitch = true;
        fire.switchType = SwitchType.Room;
        fire.index = 5;
        TestGame.Run(60);
        Assert.Empty(All<TrapFlame>());
        Game.UpdateSwitch(SwitchType.Room, 5, true);
        TestGame.Run(31);
        Assert.Equal(4, All<TrapFlame>().Length);
        Assert.DoesNotContain(All<SpriteRenderer>(), r => r.name == "Bolt");
    }
}
