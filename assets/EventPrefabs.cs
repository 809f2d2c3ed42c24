using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs of the existing event kinds, placed by EventList and LoadRoam, and the button
/// event scene. Pivots are centred, so an event saved at tile (col + 0.5, row + 0.5) covers that
/// tile. What stops the player is on the Block layer, switches on Switch, the chest on Interact
/// (tag "Chest"), what hurts on Damage with a DamagePlayer.
/// </summary>
public static class EventPrefabs
{
    static readonly Vector2 Tile = new Vector2(0.16f, 0.16f);
    static readonly Vector2 Plate = new Vector2(0.14f, 0.14f);

    public static void Attach(EventList list)
    {
        list.SwitchPref = Switch();
        list.BlockPref = Block();
        list.ChestPref = Chest();
        list.EnemyDoorPref = Door("EnemyDoor", typeof(SE_EnemyDoor));
        list.SwitchDoorPref = Door("SwitchDoor", typeof(SE_SwitchDoor));
        list.BombWallPref = BombWall();
        list.TimerPref = Timer();
        list.TrapStatuePref = TrapStatue();
        list.WeightSwitchPref = WeightSwitch();
        list.WeightSpikePref = WeightSpike();
        list.LightningRodPref = Part("LightningRod", null, Layers.Block, Tile);
        list.EventPathPref = Path();
    }

    /// <summary>
    /// An object with a blank sprite and, when size is not zero, a collider on layer.
    /// </summary>
    static GameObject Part(string name, Transform parent, int layer, Vector2 size)
    {
        GameObject obj = parent == null ? Host.Prefab(name) : Host.Prefab(name, parent);
        obj.layer = layer;
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(name);
        if (size != Vector2.zero)
        {
            obj.AddComponent<BoxCollider2D>().size = size;
        }
        return obj;
    }

    static void Animate(GameObject obj, RuntimeAnimatorController controller)
    {
        obj.AddComponent<Animator>().runtimeAnimatorController = controller;
    }

    /// <summary>
    /// Off and On, each entered through a short flip whose end calls SetReady, so a toggle takes
    /// one hit per flip.
    /// </summary>
    static GameObject Switch()
    {
        GameObject obj = Part("Switch", null, Layers.Switch, Plate);
        RuntimeAnimatorController c = new RuntimeAnimatorController("Switch");
        c.AddParameter("on", false);
        c.AddParameter("type", 0f);
        c.AddState("Off", 0.5f, true).AddTransition("TurnOn", AnimatorCondition.If("on"));
        c.AddState("TurnOn", 0.2f, false).AddEvent(0.2f, "SetReady").AddTransition("On", true, 1f);
        c.AddState("On", 0.5f, true).AddTransition("TurnOff", AnimatorCondition.IfNot("on"));
        c.AddState("TurnOff", 0.2f, false).AddEvent(0.2f, "SetReady").AddTransition("Off", true, 1f);
        Animate(obj, c);
        SE_Switch sw = obj.AddComponent<SE_Switch>();
        sw.hitSound = Blank.Clip("Switch Hit");
        sw.offSound = Blank.Clip("Switch Off");
        sw.switchTypeList = new List<SwitchType>();
        sw.indexList = new List<int>();
        return obj;
    }

    /// <summary>
    /// The button event scene: it writes its own switch (Room 6) when HitSwitch is called.
    /// </summary>
    public static GameObject Button()
    {
        GameObject obj = Part("Button", null, Layers.Default, Vector2.zero);
        Animate(obj, TwoStates("Button", "Up", "Down", "on"));
        SE_Button button = obj.AddComponent<SE_Button>();
        button.switchType = SwitchType.Room;
        button.index = 6;
        button.hitSound = Blank.Clip("Button Hit");
        button.switchTypeList = new List<SwitchType>();
        button.indexList = new List<int>();
        return obj;
    }

    static RuntimeAnimatorController TwoStates(string name, string off, string on, string parameter)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController(name);
        c.AddParameter(parameter, false);
        c.AddState(off, 0.5f, true).AddTransition(on, AnimatorCondition.If(parameter));
        c.AddState(on, 0.5f, true).AddTransition(off, AnimatorCondition.IfNot(parameter));
        return c;
    }

    /// <summary>
    /// A raised or lowered block; child 0 is the collider SE_Block switches.
    /// </summary>
    static GameObject Block()
    {
        GameObject obj = Part("Block", null, Layers.Default, Vector2.zero);
        Animate(obj, TwoStates("Block", "BlockOff", "BlockOn", "on"));
        Part("Block Collider", obj.transform, Layers.Block, Tile);
        obj.AddComponent<SE_Block>();
        return obj;
    }

    /// <summary>
    /// The chest (Interact layer, tag "Chest"); child 0 shows the item, child 1 is the solid body.
    /// The opening runs in unscaled time, as StartEventMode stops the clock: StartEventMode at its
    /// start, PlayGetSound as the item shows, EndEventMode at its end. A chest found open goes
    /// straight to Open from Init, which waits for Start to set "open".
    /// </summary>
    static GameObject Chest()
    {
        GameObject obj = Part("Chest", null, Layers.Interact, Tile);
        obj.tag = "Chest";
        Part("Chest Item", obj.transform, Layers.Default, Vector2.zero);
        Part("Chest Body", obj.transform, Layers.Block, Tile);
        RuntimeAnimatorController c = new RuntimeAnimatorController("Chest");
        c.AddParameter("open", false);
        c.AddState("Init", 0.1f, false).AddTransition("Open", AnimatorCondition.If("open")).AddTransition("Closed", true, 1f);
        c.AddState("Closed", 0.5f, true).AddTransition("Opening", AnimatorCondition.If("open"));
        c.AddState("Opening", 1f, false).AddEvent(0f, "StartEventMode").AddEvent(0.4f, "PlayGetSound")
            .AddEvent(1f, "EndEventMode").AddTransition("Open", true, 1f);
        c.AddState("Open", 0.5f, true);
        Animate(obj, c);
        obj.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        SE_Chest chest = obj.AddComponent<SE_Chest>();
        chest.poofSFX = ScreenPrefabs.SFX();
        chest.openChest = Blank.Clip("Chest Open");
        chest.keySprite = Blank.Sprite("Key");
        chest.heartSprite = Blank.Sprite("Heart");
        chest.bombSprite = Blank.Sprite("Bombs");
        chest.dartSprite = Blank.Sprite("Darts");
        chest.fruitSprite = Blank.Sprite("Fruit");
        chest.beetleSprite = Blank.Sprite("Beetle");
        chest.manifestorSprite = Blank.Sprite("Manifestor");
        chest.keyClip = Blank.Clip("Get Key");
        chest.heartClip = Blank.Clip("Get Heart");
        chest.beetleClip = Blank.Clip("Get Beetle");
        return obj;
    }

    /// <summary>
    /// A two-tile door, across a doorway when unrotated (facing Down). Closing plays PlayCloseDoor
    /// and the closed door switches child 0's collider on; opening plays PlayOpenDoor and the open
    /// door switches it off.
    /// </summary>
    static GameObject Door(string name, System.Type type)
    {
        GameObject obj = Part(name, null, Layers.Default, Vector2.zero);
        Part(name + " Collider", obj.transform, Layers.Block, new Vector2(0.32f, 0.16f));
        RuntimeAnimatorController c = new RuntimeAnimatorController(name);
        c.AddParameter("open", false);
        c.AddState("Open", 0.5f, true, new EventColliderKey { enable = false }).AddTransition("Closing", AnimatorCondition.IfNot("open"));
        c.AddState("Closing", 0.25f, false).AddEvent(0f, "PlayCloseDoor").AddTransition("Closed", true, 1f);
        c.AddState("Closed", 0.5f, true, new EventColliderKey { enable = true }).AddTransition("Opening", AnimatorCondition.If("open"));
        c.AddState("Opening", 0.25f, false).AddEvent(0f, "PlayOpenDoor").AddTransition("Open", true, 1f);
        Animate(obj, c);
        Component door = obj.AddComponent(type);
        AudioClip open = Blank.Clip("Door Open");
        AudioClip close = Blank.Clip("Door Close");
        if (door is SE_EnemyDoor)
        {
            ((SE_EnemyDoor)door).openDoor = open;
            ((SE_EnemyDoor)door).closeDoor = close;
        }
        else
        {
            ((SE_SwitchDoor)door).openDoor = open;
            ((SE_SwitchDoor)door).closeDoor = close;
        }
        return obj;
    }

    /// <summary>
    /// A two-tile cracked wall across a doorway: its own collider on Block, child 0's on Wall.
    /// "break" plays the crumble, "broken" goes straight to the rubble.
    /// </summary>
    static GameObject BombWall()
    {
        GameObject obj = Part("BombWall", null, Layers.Block, new Vector2(0.32f, 0.16f));
        Part("BombWall Solid", obj.transform, Layers.Wall, new Vector2(0.32f, 0.16f));
        RuntimeAnimatorController c = new RuntimeAnimatorController("BombWall");
        c.AddParameter("broken", false);
        c.AddParameter("break", false);
        c.AddState("Wall", 0.5f, true).AddTransition("Broken", AnimatorCondition.If("broken")).AddTransition("Break", AnimatorCondition.If("break"));
        c.AddState("Break", 0.4f, false).AddTransition("Broken", true, 1f);
        c.AddState("Broken", 0.5f, true);
        Animate(obj, c);
        obj.AddComponent<SE_BombWall>();
        return obj;
    }

    static GameObject Timer()
    {
        GameObject obj = Part("Timer", null, Layers.Default, Vector2.zero);
        obj.AddComponent<AudioSource>();
        SE_Timer timer = obj.AddComponent<SE_Timer>();
        timer.slowClock = Blank.Clip("Clock Slow");
        timer.fastClock = Blank.Clip("Clock Fast");
        return obj;
    }

    /// <summary>
    /// A solid statue facing by moveX/moveY; it fires the statue shot.
    /// </summary>
    static GameObject TrapStatue()
    {
        GameObject obj = Part("TrapStatue", null, Layers.Block, Tile);
        RuntimeAnimatorController c = new RuntimeAnimatorController("TrapStatue");
        c.AddState("Down", 0.5f, true);
        c.AddState("Up", 0.5f, true);
        c.AddState("Left", 0.5f, true);
        c.AddState("Right", 0.5f, true);
        c.AddAnyStateTransition("Up", AnimatorCondition.Greater("moveY", 0.5f)).canTransitionToSelf = false;
        c.AddAnyStateTransition("Down", AnimatorCondition.Less("moveY", -0.5f)).canTransitionToSelf = false;
        c.AddAnyStateTransition("Left", AnimatorCondition.Less("moveX", -0.5f)).canTransitionToSelf = false;
        c.AddAnyStateTransition("Right", AnimatorCondition.Greater("moveX", 0.5f)).canTransitionToSelf = false;
        Animate(obj, c);
        obj.AddComponent<SE_TrapStatue>().projectile = StatueShot();
        return obj;
    }

    /// <summary>
    /// The statue's shot: a Projectile that hurts on contact and stops at walls and blocks.
    /// </summary>
    static GameObject StatueShot()
    {
        GameObject obj = Part("Statue Shot", null, Layers.Damage, new Vector2(0.08f, 0.08f));
        Projectile shot = obj.AddComponent<Projectile>();
        shot.speed = 1.2f;
        shot.damage = 1;
        shot.collisionMask = Layers.Mask(Layers.Wall, Layers.Block);
        shot.fireSound = Blank.Clip("Statue Fire");
        shot.hitSound = Blank.Clip("Statue Shot Hit");
        obj.AddComponent<DamagePlayer>().damage = 1;
        return obj;
    }

    /// <summary>
    /// A floor plate pressed by the player, an enemy, a block or a pushed block.
    /// </summary>
    static GameObject WeightSwitch()
    {
        GameObject obj = Part("WeightSwitch", null, Layers.Default, Vector2.zero);
        SE_WeightSwitch plate = obj.AddComponent<SE_WeightSwitch>();
        plate.mask = Layers.Mask(Layers.Player, Layers.Enemy, Layers.Block, Layers.Push);
        plate.onSprite = Blank.Sprite("Plate Down");
        plate.offSprite = Blank.Sprite("Plate Up");
        plate.buttonHit = Blank.Clip("Plate Click");
        return obj;
    }

    /// <summary>
    /// Spikes that rise 0.5 s after the player steps on them and stay up 1 s; child 0 hurts.
    /// </summary>
    static GameObject WeightSpike()
    {
        GameObject obj = Part("WeightSpike", null, Layers.Default, Vector2.zero);
        Part("Spikes", obj.transform, Layers.Damage, Plate).AddComponent<DamagePlayer>().damage = 1;
        RuntimeAnimatorController c = new RuntimeAnimatorController("WeightSpike");
        c.AddParameter("on", false);
        c.AddParameter("timer", false);
        c.AddState("Down", 0.5f, true).AddTransition("Armed", AnimatorCondition.If("timer"));
        c.AddState("Armed", 0.5f, true).AddTransition("Up", AnimatorCondition.IfNot("timer"));
        c.AddState("Up", 0.5f, true).AddTransition("Down", AnimatorCondition.IfNot("on"));
        Animate(obj, c);
        SE_WeightSpike spike = obj.AddComponent<SE_WeightSpike>();
        spike.delay = 0.5f;
        spike.duration = 1f;
        spike.playerMask = Layers.Mask(Layers.Player);
        spike.spikeUp = Blank.Clip("Spike Up");
        spike.spikeDown = Blank.Clip("Spike Down");
        return obj;
    }

    /// <summary>
    /// The moving platform LoadRoam builds for PathData; the event it carries becomes child 0.
    /// Its own collider only sizes the rays, so it sits on Platform, outside its masks.
    /// </summary>
    static GameObject Path()
    {
        GameObject obj = Host.Prefab("Path");
        obj.layer = Layers.Platform;
        obj.AddComponent<BoxCollider2D>().size = Plate;
        Pather pather = obj.AddComponent<Pather>();
        // An inspector array is saved empty, not null; a room's path fills it in.
        pather.pathArray = new Vector2[0];
        pather.mask = Layers.Mask(Layers.Wall, Layers.Block, Layers.Interact, Layers.Push, Layers.Enemy);
        pather.playerMask = Layers.Mask(Layers.Player);
        pather.startSound = Blank.Clip("Platform Start");
        pather.stopSound = Blank.Clip("Platform Stop");
        pather.passSound = Blank.Clip("Platform Pass");
        pather.motionSound = Blank.Clip("Platform Motion", 1f);
        return obj;
    }
}
