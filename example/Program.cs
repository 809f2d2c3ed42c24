/*
 * Drives the game from a text script instead of a live player. Main turns its options into
 * GameScene start fields and Game.loadGame, starts at the title screen, then feeds each script
 * line to Play and prints Status after it. Start must register both scene builders in Host.scenes
 * before loading, because the title screen's fader later loads the dungeon by name. Status reads
 * the shared static state in Game, Inventory and Host, so it reflects whatever the last Host.Run
 * left behind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. Loads the title screen, whose fader loads the dungeon scene,
/// then runs frames from an input script and prints a status block after each line.
/// Usage: SCRIPT [--start ROW,COL,TILEROW,TILECOL[,FLOOR]] [--continue]
/// Script lines: "FRAMES" or "FRAMES: Name, Name=value, ..." — the buttons named are held and the
/// axes set for those frames; everything else is released. '#' starts a comment.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: SCRIPT [--start ROW,COL,TILEROW,TILECOL[,FLOOR]] [--continue]");
            return 2;
        }
        // Options start at index 1 because args[0] is the script path; "--start" consumes the next
        // argument, and a trailing "--start" with no value is ignored.
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == "--continue")
            {
                Game.loadGame = true;
            }
            else if (args[i] == "--start" && i + 1 < args.Length)
            {
                // "--start 1,2,7,4" sets room 1,2, tile 7,4 and floor 0; fewer than four numbers,
                // or a non-integer, throws here.
                int[] s = args[++i].Split(',').Select(int.Parse).ToArray();
                GameScene.startRoomRow = s[0];
                GameScene.startRoomCol = s[1];
                GameScene.startTileRow = s[2];
                GameScene.startTileCol = s[3];
                GameScene.startFloor = s.Length > 4 ? s[4] : 0;
            }
        }
        // Checked before any scene loads, so "--continue" without a save file ends with exit code
        // 2.
        if (Game.loadGame && !File.Exists(Game.savePath))
        {
            Console.Error.WriteLine("no saved game: " + Game.savePath);
            return 2;
        }
        Start(true);
        Console.WriteLine(Status());
        foreach (string raw in File.ReadAllLines(args[0]))
        {
            // Everything after the first '#' is dropped, so blank and comment-only lines run no
            // frames and print no status.
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Play(line);
            Console.WriteLine(Status());
            // Host.quit is checked only after a line's frames have all run and its status is
            // printed.
            if (Host.quit)
            {
                Console.WriteLine("quit");
                break;
            }
        }
        return 0;
    }

    /// <summary>
    /// Fills the host's scene table and loads the title screen, whose fader loads the dungeon scene
    /// by name and then unloads "TitleScreen"; without title, the dungeon scene at once.
    /// </summary>
    public static void Start(bool title = false)
    {
        Host.scenes[GameScene.Name] = GameScene.Build;
        // This builder only spawns a fader aimed at the dungeon scene's name; the dungeon itself
        // is built later, when that fader loads it.
        Host.scenes["TitleScreen"] = () => UnityEngine.Object.Instantiate(ScreenPrefabs.SceneFade()).GetComponent<SceneFadeControl>().loadScene = GameScene.Name;
        Host.LoadScene(title ? "TitleScreen" : GameScene.Name);
    }

    /// <summary>
    /// Runs one script line: FRAMES[: input, ...].
    /// </summary>
    public static void Play(string line)
    {
        // Split into at most two parts, so only the first colon separates the frame count from the
        // inputs.
        string[] parts = line.Split(new[] { ':' }, 2);
        int frames = int.Parse(parts[0].Trim());
        // Released first so that buttons held by the previous line do not stay down.
        Host.ReleaseInput();
        if (parts.Length > 1)
        {
            foreach (string item in parts[1].Split(','))
            {
                string name = item.Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                // With eq > 0 a name precedes '=': "Horizontal=-0.5" sets that axis to -0.5,
                // parsed with the invariant culture. An item starting with '=' is pressed as a
                // button name instead.
                int eq = name.IndexOf('=');
                if (eq > 0)
                {
                    Host.SetAxis(name.Substring(0, eq).Trim(), float.Parse(name.Substring(eq + 1), CultureInfo.InvariantCulture));
                }
                else
                {
                    Host.SetButton(name, true);
                }
            }
        }
        Host.Run(frames);
    }

    public static string Status()
    {
        var o = new System.Text.StringBuilder();
        RoomManager rm = Game.roomManager;
        string room = "-";
        if (rm != null && rm.currentRoom != null)
        {
            // Halved because GameScene stores room slots doubled: a cell of (4, 6) prints as room
            // "3,2".
            Vector2 cell = rm.area.RoomPosition(rm.currentRoom);
            room = (int)cell.y / 2 + "," + (int)cell.x / 2;
        }
        o.AppendLine(F("-- frame {0} | state {1} | room {2}", Host.frameCount, Game.gameState, room));
        PlayerControl p = Game.player;
        if (p != null)
        {
            o.AppendLine(F("player ({0:0.00}, {1:0.00}) floor {2} health {3}/{4} magic {5:0}/{6:0}", p.transform.position.x, p.transform.position.y, p.floor, p.curHealth, p.maxHealth, p.curMagic, p.maxMagic));
        }
        o.AppendLine(F("inventory bolts {0} bombs {1} keys {2} item1 {3} item2 {4} beetle {5} manifestor {6}", Inventory.boltCount, Inventory.bombCount, Game.dungeon0Keys, Inventory.item1, Inventory.item2, Inventory.hasBeetle, Inventory.hasManafestor));
        o.AppendLine("switches" + On("Global", Game.GlobalSwitches) + On("Area", Game.AreaSwitches) + On("Room", Game.RoomSwitches) + On("Item", Game.ItemSwitches) + On("BombWall", Game.BombWallSwitches) + On("Boss", Game.BossSwitches));
        List<string> enemies = new List<string>();
        List<string> bosses = new List<string>();
        foreach (GameObject obj in Host.SceneObjects)
        {
            // Enemies are listed only while their health is above zero, but bosses are listed at
            // any health.
            if (!obj.activeInHierarchy)
            {
                continue;
            }
            EnemyControl e = obj.GetComponent<EnemyControl>();
            if (e != null && e.health > 0)
            {
                enemies.Add(F("{0}({1})", e.enemyType, e.health));
            }
            BossControl b = obj.GetComponent<BossControl>();
            if (b != null)
            {
                bosses.Add(F("{0}({1}/{2})", b.GetType().Name, b.health, b.maxHealth));
            }
        }
        o.AppendLine("enemies " + string.Join(" ", enemies) + " | bosses " + string.Join(" ", bosses));
        // TrimEnd drops the last newline, so each Console.WriteLine prints the block followed by
        // exactly one line break.
        return o.ToString().TrimEnd();
    }

    /// <summary>
    /// Gives the indices of the true entries, e.g. "Room" with {false, true, true} gives "
    /// Room[1,2]"; a null or all-false array adds nothing.
    /// </summary>
    private static string On(string name, bool[] switches)
    {
        if (switches == null)
        {
            return "";
        }
        List<int> on = new List<int>();
        for (int i = 0; i < switches.Length; i++)
        {
            if (switches[i])
            {
                on.Add(i);
            }
        }
        return on.Count == 0 ? "" : " " + name + "[" + string.Join(",", on) + "]";
    }

    /// <summary>
    /// The invariant culture keeps '.' as the decimal point whatever the machine's locale.
    /// </summary>
    private static string F(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }
}
