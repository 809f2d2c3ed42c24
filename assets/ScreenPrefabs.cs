using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound, effect, menu and pause prefabs of the game scene.
/// </summary>
public static class ScreenPrefabs
{
    /// <summary>
    /// SoundControl with its AudioSources: 0 and 1 the music, the rest for sounds.
    /// </summary>
    public static GameObject Sound()
    {
        GameObject obj = Host.Prefab("Sound Control");
        for (int i = 0; i < 7; i++)
        {
            Host.Prefab("Source " + i, obj.transform).AddComponent<AudioSource>();
        }
        SoundControl sound = obj.AddComponent<SoundControl>();
        sound.maxVolume = 1f;
        sound.armorStrike = Blank.Clip("Armor Strike");
        sound.shockStrike = Blank.Clip("Shock Strike");
        sound.iceStrike = Blank.Clip("Ice Strike");
        sound.chakramStirke = Blank.Clip("Chakram Strike");
        sound.lightningShock = Blank.Clip("Lightning Shock");
        sound.poofSound = Blank.Clip("Poof");
        return obj;
    }

    /// <summary>
    /// A one-shot effect that removes itself when its animation ends.
    /// </summary>
    public static GameObject SFX()
    {
        GameObject obj = Host.Prefab("SFX");
        obj.AddComponent<SpriteRenderer>();
        RuntimeAnimatorController c = new RuntimeAnimatorController("SFX");
        c.AddState("Effect", 0.4f, false).AddTransition("End", true, 1f);
        c.AddState("End", 0.1f, false, new B_Destroy());
        obj.AddComponent<Animator>().runtimeAnimatorController = c;
        obj.AddComponent<SFXControl>();
        return obj;
    }

    public static GameObject Menu()
    {
        GameObject obj = Host.Prefab("Menu");
        obj.AddComponent<CanvasScaler>();
        GameObject items = Host.Prefab("Item Menu", obj.transform);
        Image itemImage = items.AddComponent<Image>();
        items.AddComponent<ItemMenu>();
        GameObject map = Host.Prefab("Map Menu", obj.transform);
        Image mapImage = map.AddComponent<Image>();
        map.AddComponent<MapControl>();
        Image toolImage = Host.Prefab("Tool Menu", obj.transform).AddComponent<Image>();

        RuntimeAnimatorController c = new RuntimeAnimatorController("Menu");
        c.AddState("Closed", 1f, true);
        obj.AddComponent<Animator>().runtimeAnimatorController = c;

        MenuControl menu = obj.AddComponent<MenuControl>();
        menu.itemMenu = itemImage;
        menu.mapMenu = mapImage;
        menu.toolMenu = toolImage;
        menu.GameOverPref = GameOver();
        menu.openMenuSound = Blank.Clip("Menu Open");
        menu.closeMenuSound = Blank.Clip("Menu Close");
        menu.slideMenuSound = Blank.Clip("Menu Slide");
        menu.cursorSetSound = Blank.Clip("Cursor Set");
        menu.cursorMoveSound = Blank.Clip("Cursor Move");
        return obj;
    }

    /// <summary>
    /// The game-over screen: child 1 is placed over the player.
    /// </summary>
    public static Image GameOver()
    {
        GameObject obj = Host.Prefab("Game Over");
        Host.Prefab("Text", obj.transform).AddComponent<Image>();
        Host.Prefab("Player Mark", obj.transform).AddComponent<Image>();
        return obj.AddComponent<Image>();
    }

    public static GameObject Pause()
    {
        GameObject obj = Host.Prefab("Pause");
        obj.AddComponent<AudioSource>();
        PauseControl pause = obj.AddComponent<PauseControl>();
        pause.resumeText = Host.Prefab("Resume", obj.transform).AddComponent<Text>();
        pause.saveText = Host.Prefab("Save", obj.transform).AddComponent<Text>();
        pause.quitText = Host.Prefab("Quit", obj.transform).AddComponent<Text>();
        pause.arrow1 = Host.Prefab("Arrow 1", obj.transform).AddComponent<Image>();
        pause.arrow2 = Host.Prefab("Arrow 2", obj.transform).AddComponent<Image>();
        pause.arrow3 = Host.Prefab("Arrow 3", obj.transform).AddComponent<Image>();
        pause.saveSound = Blank.Clip("Save");
        pause.moveSound = Blank.Clip("Cursor Move");
        return obj;
    }
}
