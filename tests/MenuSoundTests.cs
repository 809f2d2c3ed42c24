/*
 * Tests for the menus, game over, the title fade, music, sound effects, effects and particles.
 * Each test boots the game with TestGame.Boot, steps it frame by frame with TestGame.Run and named
 * inputs, then checks shared static state. That state includes Game.gameState, Time.timeScale, the
 * AudioSources under Game.sound, the Host.sounds log of played clip names and the objects in
 * Host.SceneObjects. Booting first puts that state back to the start of a run. The "Game"
 * collection keeps these tests from running in parallel with other tests that use the same
 * statics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Item and map menu, game over and restart, title fade, music, sound effects, effects and
/// animated tiles, the particle and sound-loop test behaviours.
/// </summary>
[Collection("Game")]
public class MenuSoundTests
{
    /// <summary>
    /// Returns the sources in hierarchy order. The tests treat index 0 as the intro or boss intro
    /// source, index 1 as the looping song, and indexes 3 onward as long-sound slots.
    /// </summary>
    static AudioSource[] Audio()
    {
        return Game.sound.GetComponentsInChildren<AudioSource>();
    }

    static GameObject Live(string name)
    {
        // Gives null when no object has that name, so tests can assert that a clone has gone away.
        return Host.SceneObjects.FirstOrDefault(g => g.name == name);
    }

    static int Played(string clip)
    {
        // Counts every logged play of the clip name, so two plays of one clip count as 2.
        return Host.sounds.Count(s => s == clip);
    }

    static ItemMenu Items()
    {
        return Game.roomManager.menu.itemMenu.GetComponent<ItemMenu>();
    }

    static List<Image> Markers()
    {
        // Each direct child of the map menu is one room-cell marker, read in child order.
        Transform map = Game.roomManager.menu.mapMenu.transform;
        List<Image> markers = new List<Image>();
        for (int i = 0; i < map.childCount; i++)
        {
            markers.Add(map.GetChild(i).GetComponent<Image>());
        }
        return markers;
    }

    [Fact]
    public void ItemMenu_SetsItemButtons_OpensPlates_SlidesAndCloses()
    {
        // With no arguments the game boots into the start room, Room 0,1 (see the restart test).
        TestGame.Boot();
        TestGame.Run(1, "Menu");
        // The 40 idle frames let the menu finish opening before any navigation.
        TestGame.Run(40);
        Assert.Equal(GameState.Menu, Game.gameState);
        Assert.Equal(0f, Time.timeScale);
        // Without the Manifestor, two steps down go Dawnthorn, Spreader, Bomb.
        TestGame.Run(1, "Y Dpad=-1");
        // The idle frame between the two Dpad presses keeps them two separate steps.
        TestGame.Run(1);
        TestGame.Run(1, "Y Dpad=-1");
        // Item puts the highlighted entry into item1. The asserts then show the Bomb in item1 and
        // the Crossbow in item2.
        TestGame.Run(1, "Item");
        Assert.Equal(Equipment.Bomb, Inventory.item1);
        Assert.Equal(Equipment.Crossbow, Inventory.item2);

        PlateControl plate = Items().plate;
        // Submit opens the info plate for the selected item. A second Submit turns it to the next
        // page, checked by the text of its first child.
        TestGame.Run(1, "Submit");
        Assert.True(plate.isOpen);
        Assert.Equal(23, plate.index);
        TestGame.Run(1);
        TestGame.Run(1, "Submit");
        Assert.Equal("Bomb page 2", plate.transform.GetChild(0).GetComponent<Text>().text);
        // A Menu press while the plate is open leaves the game in the menu. Only Cancel then
        // closes the plate.
        TestGame.Run(1, "Menu");
        TestGame.Run(30);
        Assert.Equal(GameState.Menu, Game.gameState);
        TestGame.Run(1, "Cancel");
        Assert.False(plate.isOpen);

        // Sliding to the map page and back gives two "Menu Slide" plays. With one open and one
        // close, the tally below is 1, 2, 1.
        TestGame.Run(1, "Right");
        TestGame.Run(30);
        TestGame.Run(1, "Left");
        TestGame.Run(30);
        TestGame.Run(1, "Menu");
        TestGame.Run(30);
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { 1, 2, 1 }, new[] { Played("Menu Open"), Played("Menu Slide"), Played("Menu Close") });
    }

    [Fact]
    public void ItemMenu_ManifestorChestOpensTheItemPageAfterTheMap()
    {
        // The menu last opened and closed on the map page, then the Manifestor chest above.
        TestGame.Boot(2, 1, 4, 14);
        // The menu is opened, slid to the map page and closed, then opened and closed again, all
        // before the chest is touched.
        TestGame.Run(1, "Menu");
        TestGame.Run(40);
        TestGame.Run(1, "Right");
        TestGame.Run(30);
        TestGame.Run(1, "Menu");
        TestGame.Run(30);
        TestGame.Run(1, "Menu");
        TestGame.Run(40);
        TestGame.Run(1, "Menu");
        TestGame.Run(30);
        // Holding up faces the chest above, and Attack opens it. The Manifestor pickup then leaves
        // the game in the menu instead of in play.
        TestGame.Run(5, "Y Axis=1");
        TestGame.Run(1, "Attack");
        TestGame.Run(150);
        Assert.Equal(GameState.Menu, Game.gameState);
        // Cancel followed by a Menu press returns to play, so the menu opened by the chest closes
        // in the usual way.
        TestGame.Run(1, "Cancel");
        TestGame.Run(5);
        TestGame.Run(1, "Menu");
        TestGame.Run(30);
        Assert.Equal(GameState.Play, Game.gameState);
    }

    [Fact]
    public void MapMenu_ShowsVisitedAndCurrentRooms_FlashesTheChestRoom()
    {
        // Chest room (2,1): open the key chest above, then walk out left into room (2,0).
        TestGame.Boot(2, 1, 4, 2);
        // These steps open the key chest, walk down, then walk left across the room edge. The 60
        // frames after that let the room change end before the menu opens.
        TestGame.Run(5, "Y Axis=1");
        TestGame.Run(1, "Attack");
        TestGame.Run(150);
        TestGame.Run(40, "Y Axis=-1");
        TestGame.Run(90, "X Axis=-1");
        Assert.Equal("Room 2,0", Game.roomManager.currentRoom.name);
        TestGame.Run(60);

        TestGame.Run(1, "Menu");
        TestGame.Run(40);
        TestGame.Run(1, "Right");
        TestGame.Run(30);
        List<Image> markers = Markers();
        // Cells of a room are 9 by 7 map pixels; room (2,1) covers cells rows 4-5, columns 2-3.
        Assert.Equal(8, markers.Count);
        // Eight markers means two visited rooms of four cells each. The four red ones left of x 18
        // belong to the current room (2,0).
        Assert.Equal(4, markers.Count(m => m.color == Color.red && m.transform.localPosition.x < 18));
        List<Image> chestRoom = markers.Where(m => m.transform.localPosition.x >= 18).ToList();
        // The chest room's cells are not red. Its first marker is sampled now, and again 15 frames
        // later, to see the flash toggle its visibility.
        Assert.Equal(4, chestRoom.Count(m => m.color != Color.red));
        bool shown = chestRoom[0].enabled;
        TestGame.Run(15);
        Assert.NotEqual(shown, chestRoom[0].enabled);
        Assert.True(markers[0].enabled);

        // Closing ends the flash.
        TestGame.Run(1, "Menu");
        TestGame.Run(30);
        // Markers() is read again after closing, and every marker must be enabled, so the flash
        // never leaves a cell hidden.
        Assert.True(Markers().All(m => m.enabled));
    }

    [Fact]
    public void GameOver_FadesTheMusic_SubmitRestartsAtTheStartRoomWithFullHealth()
    {
        TestGame.Boot();
        // Walking right for 170 frames leads into Room 0,2. Dying there shows that the restart
        // goes back to the start room, not the room of death.
        TestGame.Run(170, "X Axis=1");
        TestGame.Run(60);
        Assert.Equal("Room 0,2", Game.roomManager.currentRoom.name);
        // Zero health is enough. The game switches to GameOver and spawns the Game Over clone on
        // the next frame.
        Game.player.curHealth = 0;
        TestGame.Run(1);
        Assert.Equal(GameState.GameOver, Game.gameState);
        Assert.NotNull(Live("Game Over(Clone)"));
        TestGame.Run(70);
        // After 70 frames the looping song on source 1 has faded and stopped.
        Assert.False(Audio()[1].isPlaying);

        // Submit restarts at once on that frame. The state is Play, time runs at 1, health is
        // full, the clone is gone and the song plays again.
        TestGame.Run(1, "Submit");
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Room 0,1", Game.roomManager.currentRoom.name);
        Assert.Equal(Game.player.maxHealth, Game.player.curHealth);
        Assert.Null(Live("Game Over(Clone)"));
        Assert.True(Audio()[1].isPlaying);
        // The screen fades in from black in 1/fadeSpeed seconds.
        Assert.Equal(1f, Game.camera.fadeOverlay.color.a);
        // The 15 and 20 frame waits bracket the middle and the end of the fade-in. Alpha is
        // between 0.3 and 0.7 after the first wait and exactly 0 after the second.
        TestGame.Run(15);
        Assert.InRange(Game.camera.fadeOverlay.color.a, 0.3f, 0.7f);
        TestGame.Run(20);
        Assert.Equal(0f, Game.camera.fadeOverlay.color.a);
    }

    [Fact]
    public void GameOver_AQuickRestartBringsTheDungeonSongBack()
    {
        TestGame.Boot();
        Game.player.curHealth = 0;
        // The restart comes 20 frames after death, before the 70-frame music fade in the test
        // above would have finished.
        TestGame.Run(20);
        TestGame.Run(1, "Submit");
        TestGame.Run(90);
        Assert.Equal(GameState.Play, Game.gameState);
        Assert.True(Audio()[1].isPlaying);
    }

    [Fact]
    public void TitleFade_LoadsTheDungeonByName_ThenUnloadsTheTitleScreen()
    {
        TestGame.Boot();
        // Resetting the host and nulling the sound, player and room manager clears the booted
        // dungeon. Program.Start(true) can then run from the title screen.
        Host.Reset();
        Game.sound = null;
        Game.player = null;
        Game.roomManager = null;
        Program.Start(true);
        TestGame.Run(200);
        // At frame 200 the dungeon has not loaded yet, but the fade object exists. The scene loads
        // by the name "Dungeon" within the next 60 frames.
        Assert.Null(Game.roomManager);
        Assert.NotNull(Live("Scene Fade(Clone)"));
        TestGame.Run(60);
        Assert.Equal("Dungeon", Application.loadedLevelName);
        Assert.Equal("Room 0,1", Game.roomManager.currentRoom.name);
        TestGame.Run(60);
        // The fade object outlives the load and is removed by the next 60 frames. By then the
        // player exists.
        Assert.Null(Live("Scene Fade(Clone)"));
        Assert.NotNull(Game.player);
    }

    [Fact]
    public void Music_DungeonSong_MenuAndPauseVolume_BossIntroThenLoop()
    {
        TestGame.Boot();
        TestGame.Run(70);
        AudioSource[] audio = Audio();
        Assert.Equal("Dungeon Loop", audio[1].clip.name);
        // The song on source 1 is at full volume. Opening the menu halves it on the same frame,
        // and closing the menu sets it back to 1.
        Assert.Equal(1f, audio[1].volume);
        TestGame.Run(1, "Menu");
        Assert.Equal(0.5f, audio[1].volume);
        TestGame.Run(40);
        TestGame.Run(1, "Menu");
        Assert.Equal(1f, audio[1].volume);
        TestGame.Run(30);
        TestGame.Run(1, "Pause");
        // Pausing stops the song after one more frame. Unpausing restarts it on the press frame
        // itself.
        TestGame.Run(1);
        Assert.False(audio[1].isPlaying);
        TestGame.Run(1, "Pause");
        Assert.True(audio[1].isPlaying);

        // The jelly's room starts the fight: the intro, then the loop from 2 s on.
        TestGame.Boot(1, 5, 11, 8);
        // Audio() is read again after the second boot instead of reusing the earlier array.
        audio = Audio();
        Assert.Equal("Boss Intro", audio[0].clip.name);
        Assert.True(audio[0].isPlaying);
        // 125 frames is past the intro's 2 s, so source 1 has moved on to the boss loop.
        TestGame.Run(125);
        Assert.Equal("Boss Loop", audio[1].clip.name);
        Assert.True(audio[1].isPlaying);
    }

    static void AssertDungeonSong()
    {
        // The dungeon loop plays on source 1 and the intro source 0 is silent. This is the common
        // end state for the three boss-music tests.
        AudioSource loop = Audio()[1];
        Assert.Equal("Dungeon Loop", loop.clip.name);
        Assert.True(loop.isPlaying);
        Assert.False(Audio()[0].isPlaying);
    }

    [Fact]
    public void Music_TheCrabsDeathBringsTheDungeonSongBack()
    {
        TestGame.Boot(0, 0, 7, 8);
        // Zeroing the first CrabBoss's health starts its death. The 240 frames give the death time
        // to play out.
        Host.SceneObjects.Select(o => o.GetComponent<CrabBoss>()).First(c => c != null).health = 0;
        TestGame.Run(240);
        AssertDungeonSong();
    }

    [Fact]
    public void Music_TheJellysDeathBringsTheDungeonSongBack()
    {
        TestGame.Boot(1, 5, 7, 8);
        Host.SceneObjects.Select(o => o.GetComponent<MedusaBoss>()).First(b => b != null).health = 0;
        TestGame.Run(90);
        AssertDungeonSong();
    }

    [Fact]
    public void Music_LeavingALivingBossBringsTheDungeonSongBack()
    {
        TestGame.Boot(1, 5, 6, 1);
        // Walking left for 150 frames leaves the jelly's room while the boss is still alive.
        TestGame.Run(150, "X Axis=-1");
        Assert.Equal("Room 1,4", Game.roomManager.currentRoom.name);
        AssertDungeonSong();
    }

    [Fact]
    public void LongSounds_AMovingBlockRestartsItsMotionSoundEachTimeItEnds()
    {
        // Room (2,5): the looping platform's 1 s motion sound.
        TestGame.Boot(2, 5, 11, 8);
        // Over 200 frames a 1 s sound that restarts each time it ends is logged at least three
        // times.
        TestGame.Run(200);
        Assert.True(Played("Platform Motion") >= 3);
    }

    [Fact]
    public void LongSounds_NoneStartsWhilePaused()
    {
        TestGame.Boot(2, 5, 11, 8);
        TestGame.Run(30);
        TestGame.Run(1, "Pause");
        // The count is taken on the pause frame. 120 paused frames must not add any new "Platform
        // Motion" plays.
        int played = Played("Platform Motion");
        TestGame.Run(120);
        Assert.Equal(GameState.Pause, Game.gameState);
        Assert.Equal(played, Played("Platform Motion"));
    }

    [Fact]
    public void Effect_PlaysWithItsSound_AndRemovesItself_AnimatedTilesCycle()
    {
        TestGame.Boot();
        // Effect type 4 spawns an SFX clone and logs one "Poof". Its material renders in queue
        // 3000, Unity's transparent queue, and the clone removes itself within 30 frames.
        Game.roomManager.CreateEffect(4, new Vector3(1f, -1f, -1f));
        TestGame.Run(1);
        GameObject effect = Live("SFX(Clone)");
        Assert.Equal(3000, effect.GetComponent<SpriteRenderer>().materials[0].renderQueue);
        Assert.Equal(1, Played("Poof"));
        TestGame.Run(30);
        Assert.Null(Live("SFX(Clone)"));

        // The start room's tile: 4 frames at 4 per second.
        SpriteRenderer tile = Host.SceneObjects.Select(g => g.GetComponent<AnimatedTileObject>()).First(a => a != null).GetComponent<SpriteRenderer>();
        List<Sprite> seen = new List<Sprite>();
        // Five samples are taken 15 frames apart. Four distinct sprites, with the fifth equal to
        // the first, show a four-frame cycle that wraps.
        for (int i = 0; i < 5; i++)
        {
            seen.Add(tile.sprite);
            TestGame.Run(15);
        }
        Assert.Equal(4, seen.Distinct().Count());
        Assert.Equal(seen[0], seen[4]);
    }

    [Fact]
    public void ParticleTests_DrawTheirPoints()
    {
        TestGame.Boot();
        GameObject line = new GameObject("Line");
        ParticleSystem lineParticles = line.AddComponent<ParticleSystem>();
        line.AddComponent<Test1>();
        GameObject cloud = new GameObject("Cloud");
        ParticleSystem cloudParticles = cloud.AddComponent<ParticleSystem>();
        cloud.AddComponent<Test2>();
        TestGame.Run(2);
        // 1.5 / 0.03 points, snapped to the 0.01 pixel grid; the flash toggles the sheet row.
        ParticleSystem.Particle[] points = new ParticleSystem.Particle[60];
        Assert.Equal(50, lineParticles.GetParticles(points));
        // The second point sits one 0.03 step above the first, checked to four decimal places.
        Assert.Equal(0.03f, points[1].position.y, 4);
        Assert.Equal(100, cloudParticles.particleCount);
        int row = lineParticles.textureSheetAnimation.rowIndex;
        // After 31 frames the line's texture-sheet row has changed, which is the flash toggling.
        TestGame.Run(31);
        Assert.NotEqual(row, lineParticles.textureSheetAnimation.rowIndex);
    }

    [Fact]
    public void SoundRules_OneShotsOncePerFrame_LongSoundsFreedWhenStoppedEndedOrFaded_SampleLoop()
    {
        TestGame.Boot();
        SoundControl sound = Game.sound;
        AudioClip hit = AudioClip.Create("Hit", 0.2f);
        // A second play of the same clip in the same frame is dropped. After one frame the clip
        // can play and be logged again.
        sound.PlaySound(hit);
        sound.PlaySound(hit);
        Assert.Equal(1, Played("Hit"));
        TestGame.Run(1);
        sound.PlaySound(hit);
        Assert.Equal(2, Played("Hit"));

        AudioClip hum = AudioClip.Create("Hum", 0.5f);
        // A long sound gets a slot from 3 to 6. Starting the same clip while it still plays
        // returns 0, which means nothing was started.
        int slot = sound.PlayLongSound(hum);
        Assert.InRange(slot, 3, 6);
        Assert.Equal(0, sound.PlayLongSound(hum));
        // Stopping the slot frees the clip, so starting it again gives a non-zero slot.
        sound.StopLongSound(slot);
        slot = sound.PlayLongSound(hum);
        Assert.NotEqual(0, slot);
        // Ended on its own.
        TestGame.Run(40);
        Assert.False(sound.IsLongPlaying(slot));
        slot = sound.PlayLongSound(hum);
        Assert.NotEqual(0, slot);
        // Faded out.
        sound.RollOffLongSound(slot);
        // After a roll-off and 70 frames, the hum can start again. StopAllLongSounds then leaves
        // every source from index 3 on silent.
        TestGame.Run(70);
        Assert.NotEqual(0, sound.PlayLongSound(hum));
        sound.StopAllLongSounds();
        Assert.DoesNotContain(Audio().Skip(3), a => a.isPlaying);

        // TestSoundLoop jumps back to the loop start plus the overshoot.
        GameObject loop = new GameObject("Loop");
        AudioSource source = loop.AddComponent<AudioSource>();
        source.clip = AudioClip.Create("Song", 20f);
        loop.AddComponent<TestSoundLoop>();
        TestGame.Run(1);
        // Jumping to 18.5 s of the 20 s song goes past its loop point. Two frames later
        // timeSamples must lie within 2000 samples after 220501, which is the loop start plus the
        // overshoot.
        source.time = 18.5f;
        TestGame.Run(2);
        Assert.InRange(source.timeSamples, 220501, 220501 + 2000);
    }
}
