using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound, effect, menu, pause, game-over and scene-fade prefabs.
/// </summary>
public static class ScreenPrefabs
{
    /// <summary>
    /// SoundControl with its AudioSources: 0 and 1 the music, 2 the one-shots, 3 to 6 the long
    /// sounds.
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
    /// RoomManager.CreateEffect's prefab: "effect" picks the animation (4 the puff, which plays the
    /// poof sound), 0 or less keeps effect 0; each removes itself when it ends.
    /// </summary>
    public static GameObject SFX()
    {
        GameObject obj = Host.Prefab("SFX");
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("SFX");
        Serialized.Set(obj.AddComponent<SetRenderQueue>(), "m_queues", new int[] { 3000 });
        RuntimeAnimatorController c = new RuntimeAnimatorController("SFX");
        AnimatorState start = c.AddState("Start", 0f, false);
        for (int i = 1; i < 16; i++)
        {
            start.AddTransition("Effect " + i, AnimatorCondition.Equal("effect", i));
        }
        start.AddTransition("Effect 0", true, 1f);
        for (int i = 0; i < 16; i++)
        {
            c.AddState("Effect " + i, 0.4f, false).AddTransition("End", true, 1f);
        }
        c.GetState("Effect 4").AddEvent(0f, "PlayPoofSound");
        c.AddState("End", 0f, false, new B_Destroy());
        obj.AddComponent<Animator>().runtimeAnimatorController = c;
        obj.AddComponent<SFXControl>();
        return obj;
    }

    /// <summary>
    /// The menu canvas with its item, map and tool pages.
    /// </summary>
    public static GameObject Menu()
    {
        GameObject obj = Host.Prefab("Menu");
        obj.AddComponent<CanvasScaler>();
        GameObject items = Host.Prefab("Item Menu", obj.transform);
        Image itemImage = items.AddComponent<Image>();
        ItemPage(items);
        GameObject map = Host.Prefab("Map Menu", obj.transform);
        Image mapImage = map.AddComponent<Image>();
        map.AddComponent<MapControl>().markerPref = Host.Prefab("Map Marker").AddComponent<Image>();
        Image toolImage = Host.Prefab("Tool Menu", obj.transform).AddComponent<Image>();

        Animator animator = obj.AddComponent<Animator>();
        animator.runtimeAnimatorController = MenuAnimator();
        // The menu animates while the game is stopped at timeScale 0.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;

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
    /// The item page: five slots in a row (Dawnthorn, Spreader, Manifestor, Bomb, Crossbow), the
    /// cursor, the beetle, the key, bomb and bolt counts, and the plate (body text child 0, title
    /// child 1), hidden until opened.
    /// </summary>
    private static void ItemPage(GameObject page)
    {
        ItemMenu items = page.AddComponent<ItemMenu>();
        string[] names = { "Dawnthorn", "Spreader", "Manifestor", "Bomb", "Crossbow" };
        items.slotImages = new Image[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject slot = Host.Prefab(names[i], page.transform);
            slot.transform.localPosition = new Vector3(-64 + i * 32, 32, 0);
            items.slotImages[i] = slot.AddComponent<Image>();
            items.slotImages[i].sprite = Blank.Sprite(names[i]);
        }
        items.cursor = Host.Prefab("Cursor", page.transform).AddComponent<Image>();
        items.beetleImage = Host.Prefab("Beetle", page.transform).AddComponent<Image>();
        items.keyText = Host.Prefab("Keys", page.transform).AddComponent<Text>();
        items.bombText = Host.Prefab("Bombs", page.transform).AddComponent<Text>();
        items.boltText = Host.Prefab("Bolts", page.transform).AddComponent<Text>();

        GameObject plateObj = Host.Prefab("Plate", page.transform);
        Image plateImage = plateObj.AddComponent<Image>();
        plateImage.enabled = false;
        Host.Prefab("Body", plateObj.transform).AddComponent<Text>().enabled = false;
        Host.Prefab("Title", plateObj.transform).AddComponent<Text>().enabled = false;
        PlateControl plate = plateObj.AddComponent<PlateControl>();
        plate.daggerPlateSprite = Blank.Sprite("Dawnthorn Plate");
        plate.spreaderPlateSprite = Blank.Sprite("Spreader Plate");
        plate.manifestorPlateSprite = Blank.Sprite("Manifestor Plate");
        plate.bombPlateSprite = Blank.Sprite("Bomb Plate");
        plate.crossbowPlateSprite = Blank.Sprite("Crossbow Plate");
        plate.daggerPlateStr = Pages("Dawnthorn");
        plate.spreaderPlateStr = Pages("Spreader");
        plate.manifestorPlateStr = Pages("Manifestor");
        plate.bombPlateStr = Pages("Bomb");
        plate.crossbowPlateStr = Pages("Crossbow");
        items.plate = plate;
    }

    private static string[] Pages(string item)
    {
        return new string[] { item + " page 1", item + " page 2", item + " page 3" };
    }

    /// <summary>
    /// "enable" opens the menu on page "view" (0 item, 1 map, 2 tool) after SetupMenu; each page
    /// slides in, then sets itself with SetItemMenu, SetMapMenu or SetToolMenu. "slideRight" and
    /// "slideLeft" go round the pages; clearing "enable" closes, and CloseMenu ends the closing.
    /// </summary>
    private static RuntimeAnimatorController MenuAnimator()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController("Menu");
        c.AddState("Closed", 1f, true).AddTransition("Open", AnimatorCondition.If("enable"));
        AnimatorState open = c.AddState("Open", 0.2f, false).AddEvent(0f, "SetupMenu");
        string[] pages = { "Item", "Map", "Tool" };
        for (int i = 0; i < pages.Length; i++)
        {
            open.AddTransition(pages[i], true, 1f, AnimatorCondition.Equal("view", i));
            c.AddState(pages[i], 0.25f, false)
                .AddEvent(0.25f, "Set" + pages[i] + "Menu")
                .AddTransition("Close", AnimatorCondition.IfNot("enable"))
                .AddTransition(pages[(i + 1) % 3], AnimatorCondition.If("slideRight"))
                .AddTransition(pages[(i + 2) % 3], AnimatorCondition.If("slideLeft"));
        }
        c.AddState("Close", 0.2f, false).AddEvent(0.2f, "CloseMenu").AddTransition("Closed", true, 1f);
        return c;
    }

    /// <summary>
    /// The game-over screen: child 1 is placed over the player.
    /// </summary>
    public static Image GameOver()
    {
        GameObject obj = Host.Prefab("Game Over");
        Host.Prefab("Text", obj.transform).AddComponent<Text>().text = "Game Over";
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

    /// <summary>
    /// The title screen's fader: it darkens, LoadScene loads the next scene, and on "done" it
    /// clears and Close unloads the title screen.
    /// </summary>
    public static GameObject SceneFade()
    {
        GameObject obj = Host.Prefab("Scene Fade");
        obj.AddComponent<Image>();
        RuntimeAnimatorController c = new RuntimeAnimatorController("Scene Fade");
        c.AddState("Fade Out", 1f, false).AddEvent(1f, "LoadScene").AddTransition("Dark", true, 1f);
        c.AddState("Dark", 1f, true).AddTransition("Fade In", AnimatorCondition.If("done"));
        c.AddState("Fade In", 1f, false).AddEvent(1f, "Close");
        obj.AddComponent<Animator>().runtimeAnimatorController = c;
        obj.AddComponent<SceneFadeControl>();
        return obj;
    }
}
