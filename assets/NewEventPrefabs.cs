/*
 * Fills an EventList's prefab slots with objects built in code, each made fresh on every Attach
 * call. Small helpers share the setup. Solid makes a one-tile Block with a 0.16 box. Hurts moves
 * an object to the Damage layer, gives it a box and returns its DamagePlayer so callers can set
 * flags. TwoStates builds a bool-switched animator. The three beam prefabs are built once and
 * handed to both the laser emitter and the receptor. The emitter and receptor are Solids, so beams
 * stopping at Blocks also stop at them.
 */
using UnityEngine;

/// <summary>
/// The prefabs of the newer event kinds: item, fire, steam and spike traps, floor change, locked
/// door, room change and enter, trap spawn, lightning node (and the rod's "LightningRod" tag), sound,
/// homing shot, and the laser emitter, receptor and beams. What hurts the player sits on the Damage
/// layer with a DamagePlayer; solid parts are Blocks; beams stop at walls, blocks and switches.
/// </summary>
public static class NewEventPrefabs
{
    /// <summary>
    /// Player is layer 15, so this mask is 32768. It is shared by floor change, room change, locked
    /// door and lightning node.
    /// </summary>
    static readonly LayerMask PlayerMask = Layers.Mask(Layers.Player);

    /// <summary>
    /// Every slot is overwritten except LightningRodPref, which keeps any prefab already assigned.
    /// </summary>
    public static void Attach(EventList list)
    {
        list.ItemPref = Item();
        list.FireTrapPref = FireTrap();
        list.SteamTrapPref = SteamTrap();
        list.SpikeTrapPref = SpikeTrap();
        list.FloorChangePref = Host.Prefab("FloorChange");
        list.FloorChangePref.AddComponent<SE_FloorChange>().playerMask = PlayerMask;
        list.LockedDoorPref = LockedDoor();
        list.RoomChangePref = Host.Prefab("RoomChange");
        list.RoomChangePref.AddComponent<SE_RoomChange>().playerMask = PlayerMask;
        list.RoomEnterPref = Host.Prefab("RoomEnter");
        list.RoomEnterPref.AddComponent<SE_RoomEnter>();
        list.TrapSpawnPref = Host.Prefab("TrapSpawn");
        list.TrapSpawnPref.AddComponent<SE_TrapSpawn>();
        list.LightningPref = LightningNode();
        // A rod already set is kept. The tag on the next line is applied in both cases, so a
        // supplied rod is tagged too.
        if (list.LightningRodPref == null)
        {
            list.LightningRodPref = Solid("LightningRod");
        }
        list.LightningRodPref.tag = "LightningRod";
        list.SoundPref = Host.Prefab("Sound");
        list.SoundPref.AddComponent<SE_Sound>();
        list.HomingShotPref = Host.Prefab("HomingShot");
        list.HomingShotPref.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Turret");
        list.HomingShotPref.AddComponent<SE_HomingShot>().shotPref = HomingShotBall();
        // Eye and blue beams report SmallBeam on a hit and red reports LargeBeam. These three
        // objects are referenced by both the emitter and the receptor, so a change to one beam
        // prefab reaches both.
        GameObject eye = Beam("Eye Beam", BeamType.Eye, SwitchEvent.SmallBeam);
        GameObject red = Beam("Red Beam", BeamType.Red, SwitchEvent.LargeBeam);
        GameObject blue = Beam("Blue Beam", BeamType.Blue, SwitchEvent.SmallBeam);
        list.LaserEmitPref = LaserEmit(eye, red, blue);
        list.ReceptorPref = Receptor(eye, red, blue);
    }

    /// <summary>
    /// A one-tile Block: the player and beams are stopped by it.
    /// </summary>
    static GameObject Solid(string name)
    {
        GameObject obj = Host.Prefab(name);
        obj.layer = Layers.Block;
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(name);
        obj.AddComponent<BoxCollider2D>().size = new Vector2(0.16f, 0.16f);
        return obj;
    }

    /// <summary>
    /// The layer set here replaces any earlier one. For example, the homing shot ends on the Damage
    /// layer while its tag stays "Projectile".
    /// </summary>
    static DamagePlayer Hurts(GameObject obj, Vector2 size)
    {
        obj.layer = Layers.Damage;
        obj.AddComponent<BoxCollider2D>().size = size;
        return obj.AddComponent<DamagePlayer>();
    }

    /// <summary>
    /// Two states switched by one bool, e.g. "Down"/"Up" on "on".
    /// </summary>
    static RuntimeAnimatorController TwoStates(string name, string off, string on, string parameter)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController(name);
        // When the parameter is set, off moves to on, and clearing it moves back. Both states loop
        // at 0.5.
        c.AddState(off, 0.5f, true).AddTransition(on, AnimatorCondition.If(parameter));
        c.AddState(on, 0.5f, true).AddTransition(off, AnimatorCondition.IfNot(parameter));
        return c;
    }

    static GameObject Item()
    {
        GameObject obj = Host.Prefab("Item");
        obj.layer = Layers.Item;
        // No sprite is set here. SE_Item holds one sprite per item kind below.
        obj.AddComponent<SpriteRenderer>();
        obj.AddComponent<BoxCollider2D>().size = new Vector2(0.12f, 0.12f);
        SE_Item item = obj.AddComponent<SE_Item>();
        item.keySprite = Blank.Sprite("Key");
        item.heartSprite = Blank.Sprite("Heart");
        item.bombSprite = Blank.Sprite("Bomb");
        item.dartSprite = Blank.Sprite("Dart");
        item.fruitSprite = Blank.Sprite("Fruit");
        item.beetleSprite = Blank.Sprite("Beetle");
        item.manifestorSprite = Blank.Sprite("Manifestor");
        item.keyClip = Blank.Clip("Get Key");
        item.heartClip = Blank.Clip("Get Heart");
        item.itemClip = Blank.Clip("Get Item");
        return obj;
    }

    static GameObject FireTrap()
    {
        GameObject obj = Host.Prefab("FireTrap");
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Fire Vent");
        SE_FireTrap trap = obj.AddComponent<SE_FireTrap>();
        trap.fireSound = Blank.Clip("Fire");
        trap.flamePref = Host.Prefab("Flame");
        trap.flamePref.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Flame");
        trap.flamePref.AddComponent<TrapFlame>();
        // The flame is a separate prefab with its own hurting box. The steam below is a child of
        // the trap instead.
        Hurts(trap.flamePref, new Vector2(0.14f, 0.14f)).ignoreShield = true;
        return obj;
    }

    static GameObject SteamTrap()
    {
        GameObject obj = Host.Prefab("SteamTrap");
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Steam Vent");
        obj.AddComponent<ParticleSystem>();
        obj.AddComponent<SE_SteamTrap>();
        Hurts(Host.Prefab("Steam", obj.transform), new Vector2(0.12f, 0.12f)).ignoreShield = true;
        return obj;
    }

    static GameObject SpikeTrap()
    {
        GameObject obj = Host.Prefab("SpikeTrap");
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Spikes");
        obj.AddComponent<Animator>().runtimeAnimatorController = TwoStates("SpikeTrap", "Down", "Up", "on");
        SE_SpikeTrap trap = obj.AddComponent<SE_SpikeTrap>();
        trap.spikeUp = Blank.Clip("Spike Up");
        trap.spikeDown = Blank.Clip("Spike Down");
        // Unlike the flame and steam, the spikes leave ignoreShield at its default.
        Hurts(Host.Prefab("Spikes", obj.transform), new Vector2(0.14f, 0.14f));
        return obj;
    }

    /// <summary>
    /// Facing down the door spans a two-tile doorway; EventList turns it for the other sides.
    /// </summary>
    static GameObject LockedDoor()
    {
        GameObject obj = Host.Prefab("LockedDoor");
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Locked Door");
        obj.AddComponent<Animator>().runtimeAnimatorController = TwoStates("LockedDoor", "Closed", "Open", "open");
        SE_LockedDoor door = obj.AddComponent<SE_LockedDoor>();
        door.playerMask = PlayerMask;
        door.openDoor = Blank.Clip("Unlock");
        GameObject block = Host.Prefab("Door", obj.transform);
        block.layer = Layers.Block;
        // The block is 0.32 by 0.16, two 0.16 tiles across and one deep, matching the doorway when
        // facing down.
        block.AddComponent<BoxCollider2D>().size = new Vector2(0.32f, 0.16f);
        return obj;
    }

    static GameObject LightningNode()
    {
        // Built on Solid, the node is also a Block with a 0.16 box, so beams and the player stop
        // at it.
        GameObject obj = Solid("LightningNode");
        SE_LightningNode node = obj.AddComponent<SE_LightningNode>();
        node.switchMask = Layers.Mask(Layers.Switch);
        node.playerMask = PlayerMask;
        // Boss is layer 17, giving a bossMask of 131072.
        node.bossMask = Layers.Mask(Layers.Boss);
        node.boltPref = Host.Prefab("Bolt");
        node.boltPref.tag = "Shock";
        node.boltPref.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Bolt");
        DamagePlayer shock = node.boltPref.AddComponent<DamagePlayer>();
        shock.ignoreShield = true;
        shock.hurtCape = true;
        return obj;
    }

    static GameObject HomingShotBall()
    {
        GameObject obj = Host.Prefab("Homing Shot");
        obj.tag = "Projectile";
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite("Homing Shot");
        Projectile p = obj.AddComponent<Projectile>();
        p.damage = 1;
        p.speed = 0.6f;
        // Wall (256) plus Block (1<<24 = 16777216) gives 16777472. This shot ignores low walls,
        // water and pits.
        p.collisionMask = Layers.Mask(Layers.Wall, Layers.Block);
        p.fireSound = Blank.Clip("Homing Fire");
        p.hitSound = Blank.Clip("Homing Hit");
        Hurts(obj, new Vector2(0.08f, 0.08f));
        return obj;
    }

    static GameObject Beam(string name, BeamType type, SwitchEvent hit)
    {
        GameObject obj = Host.Prefab(name);
        obj.AddComponent<SpriteRenderer>().sprite = Blank.Sprite(name);
        Hurts(obj, new Vector2(0.06f, 0.06f)).ignoreShield = true;
        BeamControl beam = obj.AddComponent<BeamControl>();
        beam.beamType = type;
        beam.hitType = hit;
        // Wall 256, Switch 1<<18 = 262144 and Block 16777216 sum to 17039616. Beams pass every
        // other layer, including the player.
        beam.stopMask = Layers.Mask(Layers.Wall, Layers.Block, Layers.Switch);
        return obj;
    }

    static GameObject LaserEmit(GameObject eye, GameObject red, GameObject blue)
    {
        GameObject obj = Solid("LaserEmit");
        SE_LaserEmit emit = obj.AddComponent<SE_LaserEmit>();
        emit.down = Blank.Sprite("Laser Down");
        emit.up = Blank.Sprite("Laser Up");
        emit.eyeBeamPref = eye;
        emit.redBeamPref = red;
        emit.blueBeamPref = blue;
        return obj;
    }

    static GameObject Receptor(GameObject eye, GameObject red, GameObject blue)
    {
        GameObject obj = Solid("Receptor");
        Receptor receptor = obj.AddComponent<Receptor>();
        receptor.startDelay = 0.25f;
        receptor.stopDelay = 0.1f;
        receptor.eyeBeamPref = eye;
        receptor.redBeamPref = red;
        receptor.blueBeamPref = blue;
        return obj;
    }
}
