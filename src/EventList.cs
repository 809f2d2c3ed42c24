/*
 * Builds a live scene object from a saved event record. LoadEvent tests the record's runtime type
 * against a chain of checks, instantiates the matching prefab and copies the record's settings
 * onto that prefab's component. The components read the copied values later, for example in Start,
 * where several of them work out their own depth from floor. Most branches fall through to one
 * shared step that places the object in tile space at depth zero. The lightning rod, sound and
 * homing shot branches compute their depth and return early. A record that matches no check gets
 * the generic event path prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventList : MonoBehaviour
{
    /// <summary>
    /// Public prefab references, one per branch of LoadEvent; EventPathPref is only used for
    /// records no check matches.
    /// </summary>
    public GameObject EventPathPref;
    public GameObject BlockPref;
    public GameObject ChestPref;
    public GameObject EnemyDoorPref;
    public GameObject FireTrapPref;
    public GameObject FloorChangePref;
    public GameObject ItemPref;
    public GameObject LockedDoorPref;
    public GameObject RoomChangePref;
    public GameObject RoomEnterPref;
    public GameObject SpikeTrapPref;
    public GameObject SwitchDoorPref;
    public GameObject TimerPref;
    public GameObject TrapSpawnPref;
    public GameObject TrapStatuePref;
    public GameObject WeightSwitchPref;
    public GameObject BombWallPref;
    public GameObject SwitchPref;
    public GameObject LaserEmitPref;
    public GameObject LightningPref;
    public GameObject SteamTrapPref;
    public GameObject ReceptorPref;
    public GameObject WeightSpikePref;
    public GameObject LightningRodPref;
    public GameObject SoundPref;
    public GameObject HomingShotPref;

    /// <summary>
    /// Returns the new instance; every branch assigns eventPathObj before it is used. Because `is`
    /// also matches derived types, the first check a record passes decides its prefab, so the order
    /// of the chain matters. A null record passes no check, reaches the fallback and throws when
    /// data.name is read.
    /// </summary>
    public GameObject LoadEvent(EventData data)
    {
        GameObject eventPathObj = null;
        if (data is SED_Switch)
        {
            // GetComponent returns null when the prefab lacks the component, and the first
            // assignment after it would then throw, so each prefab must carry the component its
            // branch expects.
            eventPathObj = Instantiate(SwitchPref);
            SE_Switch temp = eventPathObj.GetComponent<SE_Switch>();
            SED_Switch switchObj = (SED_Switch)data;
            // Setting name through a component renames the whole instantiated GameObject,
            // replacing the "(Clone)" name that Instantiate gives it.
            temp.name = data.name;
            temp.floor = data.floor;
            temp.switchType = switchObj.switchType;
            temp.index = switchObj.index;
            temp.inverse = switchObj.inverse;
            temp.toggle = switchObj.toggle;
            temp.useTimer = switchObj.useTimer;
            temp.duration = switchObj.duration;
            temp.type = switchObj.switchHitType;
            temp.usePuzzleSwitch = switchObj.usePuzzleSwitch;
            temp.puzzelSwitch = switchObj.puzzelSwitch;
            temp.puzzleIndex = switchObj.puzzleIndex;
            // New lists are built so the component never holds the record's own list objects;
            // later edits on one side do not show on the other.
            temp.switchTypeList = new List<SwitchType>();
            temp.indexList = new List<int>();
            // Pairs the two lists by position, so indexList must be at least as long as
            // switchTypeList or the indexer throws. For example, types [Room, Item] with indexes
            // [4, 7] give the switch two extra targets: Room 4 and Item 7.
            for (int i = 0; i < switchObj.switchTypeList.Count; i++)
            {
                temp.switchTypeList.Add(switchObj.switchTypeList[i]);
                temp.indexList.Add(switchObj.indexList[i]);
            }
        }
        else if (data is SED_Block)
        {
            eventPathObj = Instantiate(BlockPref);
            SE_Block temp = eventPathObj.GetComponent<SE_Block>();
            SED_Block blockPath = (SED_Block)data;
            temp.name = data.name;
            temp.floor = data.floor;
            temp.switchType = blockPath.switchType;
            temp.index = blockPath.index;
            // The block's reverse flag is copied as-is; SE_Block uses it to flip which switch
            // state makes the block solid.
            temp.reverse = blockPath.reverse;

        }
        else if (data is SED_Chest)
        {
            eventPathObj = Instantiate(ChestPref);
            SE_Chest temp = eventPathObj.GetComponent<SE_Chest>();
            SED_Chest chestPath = (SED_Chest)data;
            temp.name = data.name;
            temp.floor = data.floor;
            temp.itemType = chestPath.itemType;
            temp.index = chestPath.index;
            temp.useListener = chestPath.useListener;
            temp.listenSwitch = chestPath.listenSwitch;
            temp.listenIndex = chestPath.listenIndex;
            // Chest amount for bombs and darts comes from the record, replacing the component's
            // default of 5.
            temp.itemMultipler = chestPath.itemMultipler;

        }
        else if (data is SED_EnemyDoor)
        {
            eventPathObj = Instantiate(EnemyDoorPref);
            SE_EnemyDoor temp = eventPathObj.GetComponent<SE_EnemyDoor>();

            SED_EnemyDoor enemyDoorPath = (SED_EnemyDoor)data;
            temp.name = data.name;
            temp.floor = data.floor;
            // Rotates about z so the door faces its direction: Right 90, Left -90, Up 180; Down
            // and any other value keep 0.
            if (data.direction == Direction.Right)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (data.direction == Direction.Left)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, -90);
            else if (data.direction == Direction.Up)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 180);
            else
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else if (data is SED_FireTrap)
        {
            eventPathObj = Instantiate(FireTrapPref);
            SE_FireTrap temp = eventPathObj.GetComponent<SE_FireTrap>();

            SED_FireTrap fireTrapPath = (SED_FireTrap)data;

            temp.name = data.name;
            temp.floor = data.floor;
            // Fire trap timings are copied unchanged; their units and meaning belong to
            // SE_FireTrap.
            temp.runTime = fireTrapPath.runTime;
            temp.offTime = fireTrapPath.offTime;
            temp.tileWidth = fireTrapPath.tileWidth;
            temp.useSwitch = fireTrapPath.useSwitch;
            temp.switchType = fireTrapPath.switchType;
            temp.index = fireTrapPath.index;
            temp.startDelay = fireTrapPath.startDelay;
        }
        else if (data is SED_FloorChange)
        {
            eventPathObj = Instantiate(FloorChangePref);
            SE_FloorChange temp = eventPathObj.GetComponent<SE_FloorChange>();

            SED_FloorChange floorChangePath = (SED_FloorChange)data;
            temp.name = data.name;
            temp.floor = data.floor;
            // The record's newFloor lands in the component's floorChange field.
            temp.floorChange = floorChangePath.newFloor;
        }
        else if (data is SED_Item)
        {
            eventPathObj = Instantiate(ItemPref);
            SE_Item temp = eventPathObj.GetComponent<SE_Item>();

            SED_Item itemPath = (SED_Item)data;
            temp.name = data.name;
            temp.floor = data.floor;
            temp.switchType = itemPath.switchType;
            temp.itemType = itemPath.itemType;
            temp.index = itemPath.index;
            temp.listenIndex = itemPath.listenIndex;
            temp.listenSwitch = itemPath.listenSwitch;
            temp.useListener = itemPath.useListener;
            // Items carry the same listener fields as chests, so a listener can hold an item back
            // until its switch is set.
            temp.itemMultipler = itemPath.itemMultipler;
        }
        else if (data is SED_LockDoor)
        {
            eventPathObj = Instantiate(LockedDoorPref);
            SE_LockedDoor temp = eventPathObj.GetComponent<SE_LockedDoor>();

            SED_LockDoor lockDoorPath = (SED_LockDoor)data;
            // Same facing rule as the enemy door branch.
            if (data.direction == Direction.Right)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (data.direction == Direction.Left)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, -90);
            else if (data.direction == Direction.Up)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 180);
            else
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 0);

            temp.switchType = lockDoorPath.switchType;
            temp.index = lockDoorPath.index;
            temp.name = data.name;
            temp.floor = data.floor;
            // dungeonNumber is copied alongside the switch the door listens for.
            temp.dungeonNumber = lockDoorPath.dungeonNumber;
        }
        else if (data is SED_RoomChange)
        {
            eventPathObj = Instantiate(RoomChangePref);
            SE_RoomChange temp = eventPathObj.GetComponent<SE_RoomChange>();

            SED_RoomChange roomChangePath = (SED_RoomChange)data;
            temp.name = data.name;
            temp.floor = data.floor;
            // The record's roomDirection becomes the component's dir.
            temp.dir = roomChangePath.roomDirection;
            temp.tiles = roomChangePath.tiles;
        }
        else if (data is SED_RoomEnter)
        {
            eventPathObj = Instantiate(RoomEnterPref);
            SE_RoomEnter temp = eventPathObj.GetComponent<SE_RoomEnter>();

            SED_RoomEnter roomEnterPath = (SED_RoomEnter)data;
            temp.name = data.name;
            temp.floor = data.floor;
            temp.directionMove = roomEnterPath.directionMove;
            temp.tilesToMove = roomEnterPath.tilesToMove;
            temp.enemyClear = roomEnterPath.enemyClear;
            temp.useSwitch = roomEnterPath.useSwitch;
            temp.switchType = roomEnterPath.switchType;
            temp.index = roomEnterPath.index;

        }
        else if (data is SED_SpikeTrap)
        {
            eventPathObj = Instantiate(SpikeTrapPref);
            SE_SpikeTrap temp = eventPathObj.GetComponent<SE_SpikeTrap>();

            SED_SpikeTrap spikeTrapPath = (SED_SpikeTrap)data;
            temp.name = data.name;
            temp.floor = data.floor;

            temp.switchType = spikeTrapPath.switchType;
            temp.index = spikeTrapPath.index;
            temp.reverse = spikeTrapPath.reverse;
        }
        else if (data is SED_SwitchDoor)
        {
            eventPathObj = Instantiate(SwitchDoorPref);
            SE_SwitchDoor temp = eventPathObj.GetComponent<SE_SwitchDoor>();

            SED_SwitchDoor sdPath = (SED_SwitchDoor)data;
            // Same facing rule as the enemy door branch.
            if (data.direction == Direction.Right)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (data.direction == Direction.Left)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, -90);
            else if (data.direction == Direction.Up)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 180);
            else
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 0);

            temp.name = data.name;
            temp.floor = data.floor;
            temp.switchType = sdPath.switchType;
            temp.index = sdPath.index;
            temp.reverse = sdPath.reverse;
        }
        else if (data is SED_Timer)
        {
            eventPathObj = Instantiate(TimerPref);
            SE_Timer temp = eventPathObj.GetComponent<SE_Timer>();

            SED_Timer timerPath = (SED_Timer)data;
            temp.name = data.name;
            // This branch copies no floor value onto the timer component.
            temp.useTimer = timerPath.useTimer;
            temp.Timer = timerPath.Timer;
            temp.switchType = timerPath.switchType;
            temp.index = timerPath.index;
            temp.inverse = timerPath.inverse;
            temp.tempRoomIndex = timerPath.tempRoomIndex;
            temp.indexList = new List<int>();
            temp.invsereList = new List<bool>();
            temp.switchTypeList = new List<SwitchType>();
            // The loop count comes from indexList, so inverseList and switchTypeList must be at
            // least as long. Each position i forms one extra target: type, index and inverse flag
            // together. The record's inverseList fills the component's invsereList.
            for (int i = 0; i < timerPath.indexList.Count; i++)
            {
                temp.indexList.Add(timerPath.indexList[i]);
                temp.invsereList.Add(timerPath.inverseList[i]);
                temp.switchTypeList.Add(timerPath.switchTypeList[i]);
            }
            temp.stayOn = timerPath.stayOn;

        }
        else if (data is SED_TrapSpawn)
        {
            eventPathObj = Instantiate(TrapSpawnPref);
            SE_TrapSpawn temp = eventPathObj.GetComponent<SE_TrapSpawn>();

            SED_TrapSpawn tsPath = (SED_TrapSpawn)data;
            temp.name = data.name;
            // The record's switchType becomes the trap spawn's triggerSwitch.
            temp.triggerSwitch = tsPath.switchType;
            temp.index = tsPath.index;
            temp.tempSwitchIndex = tsPath.tempSwitchIndex;
            temp.finishedSwitchIndex = tsPath.finishedSwitchIndex;
            temp.spawnList = new List<EnemyType>();
            // Enemy types are copied one by one into the new list built above, keeping their
            // order.
            for (int i = 0; i < tsPath.spawnList.Count; i++)
            {
                temp.spawnList.Add(tsPath.spawnList[i]);
            }
        }
        else if (data is SED_TrapStatue)
        {
            eventPathObj = Instantiate(TrapStatuePref);
            SE_TrapStatue temp = eventPathObj.GetComponent<SE_TrapStatue>();

            SED_TrapStatue tsPath = (SED_TrapStatue)data;
            temp.name = data.name;
            temp.floor = data.floor;
            // The record's facing value becomes the statue's dir.
            temp.dir = tsPath.facing;
            temp.fireTime = tsPath.fireTime;
            temp.useSwitch = tsPath.useSwitch;
            temp.switchType = tsPath.switchType;
            temp.index = tsPath.index;
        }
        else if (data is SED_WeightSwitch)
        {
            eventPathObj = Instantiate(WeightSwitchPref);
            SE_WeightSwitch temp = eventPathObj.GetComponent<SE_WeightSwitch>();

            SED_WeightSwitch wtPath = (SED_WeightSwitch)data;
            temp.name = data.name;
            temp.floor = data.floor;
            temp.roomIndex = wtPath.roomIndex;
            temp.useForceSwitch = wtPath.useForceSwitch;
            // The record's switchType and index land in forceSwitch and forceSwitchIndex.
            temp.forceSwitch = wtPath.switchType;
            temp.forceSwitchIndex = wtPath.index;
        }
        else if (data is SED_BombWall)
        {
            eventPathObj = Instantiate(BombWallPref);
            SE_BombWall temp = eventPathObj.GetComponent<SE_BombWall>();

            SED_BombWall bombWallPath = (SED_BombWall)data;

            // Same facing rule as the enemy door branch.
            if (data.direction == Direction.Right)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 90);
            else if (data.direction == Direction.Left)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, -90);
            else if (data.direction == Direction.Up)
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 180);
            else
                eventPathObj.transform.localEulerAngles = new Vector3(0, 0, 0);

            // Writes the wall's floor to the console each time a bomb wall is loaded.
            Debug.Log("Floor" + data.floor);
            temp.name = data.name;
            temp.floor = data.floor;
            temp.bombWallIndex = bombWallPath.bombWallIndex;
        }
        else if (data is SED_LaserEmit)
        {
            eventPathObj = Instantiate(LaserEmitPref);
            SE_LaserEmit temp = eventPathObj.GetComponent<SE_LaserEmit>();

            SED_LaserEmit lePath = (SED_LaserEmit)data;
            temp.name = data.name;
            temp.floor = data.floor;
            // Unlike the door branches, direction is handed to the component as dir instead of
            // rotating the object.
            temp.dir = lePath.direction;
            temp.useSwitch = lePath.useSwitch;
            temp.switchType = lePath.switchType;
            temp.index = lePath.index;
            temp.beamType = lePath.beamType;
            temp.inverse = lePath.inverse;
        }
        else if (data is SED_LightningNode)
        {
            eventPathObj = Instantiate(LightningPref);
            SE_LightningNode temp = eventPathObj.GetComponent<SE_LightningNode>();

            SED_LightningNode lPath = (SED_LightningNode)data;
            temp.name = data.name;
            temp.floor = data.floor;
            temp.useSwitch = lPath.useSwitch;
            temp.switchType = lPath.switchType;
            temp.index = lPath.index;
        }
        else if (data is SED_SteamTrap)
        {
            eventPathObj = Instantiate(SteamTrapPref);
            SE_SteamTrap temp = eventPathObj.GetComponent<SE_SteamTrap>();

            SED_SteamTrap stPath = (SED_SteamTrap)data;
            temp.name = data.name;
            temp.floor = data.floor;
            // As with the laser, the steam trap gets its direction as a value, not as a rotation.
            temp.dir = data.direction;
            temp.useSwitch = stPath.useSwitch;
            temp.switchType = stPath.switchType;
            temp.index = stPath.index;
            temp.particleSpeed = stPath.particleSpeed;
            temp.particleLife = stPath.particleLife;
            temp.particleEmit = stPath.particleEmit;
            temp.startDelay = stPath.startDelay;
            temp.duration = stPath.duration;
            temp.restTime = stPath.restTime;
        }
        else if (data is SED_Receptor)
        {
            eventPathObj = Instantiate(ReceptorPref);
            // The receptor needs only name and floor, so the record is never cast to its own type.
            Receptor temp = eventPathObj.GetComponent<Receptor>();

            temp.name = data.name;
            temp.floor = data.floor;
        }
        else if (data is SED_WeightSpike)
        {
            eventPathObj = Instantiate(WeightSpikePref);
            SE_WeightSpike temp = eventPathObj.GetComponent<SE_WeightSpike>();

            temp.name = data.name;
            temp.floor = data.floor;
        }
        else if (data is SED_LightningRod)
        {
            eventPathObj = Instantiate(LightningRodPref);
            // This branch configures no component, so it sets the position and its floor-based
            // depth here. It returns before the shared step, which would otherwise reset z to 0.
            Vector3 position = new Vector3(data.position.x * Game.tileWidth, data.position.y * -Game.tileWidth, 0);
            position.z = Game.GetGobalDepth(position, data.floor);
            eventPathObj.transform.position = position;
            return eventPathObj;
        }
        else if (data is SED_Sound)
        {
            // Like the lightning rod, this branch sets its own depth and returns before the shared
            // step.
            eventPathObj = Instantiate(SoundPref);
            SE_Sound temp = eventPathObj.GetComponent<SE_Sound>();

            SED_Sound sPath = (SED_Sound)data;
            temp.name = data.name;
            temp.switchType = sPath.switchType;
            temp.index = sPath.index;
            temp.value = sPath.value;
            temp.sound = sPath.audioClip;
            temp.delay = sPath.delay;
            // With tileWidth 1, tile (3, 2) maps to x 3 and y -2 before GetGobalDepth fills in z
            // for the record's floor.
            Vector3 position = new Vector3(data.position.x * Game.tileWidth, data.position.y * -Game.tileWidth, 0);
            position.z = Game.GetGobalDepth(position, data.floor);
            eventPathObj.transform.position = position;

            return eventPathObj;
        }
        else if (data is SED_HomingShot)
        {
            // Homing shots also set their own depth and skip the shared step.
            eventPathObj = Instantiate(HomingShotPref);
            SE_HomingShot temp = eventPathObj.GetComponent<SE_HomingShot>();

            SED_HomingShot sPath = (SED_HomingShot)data;
            temp.name = data.name;

            temp.useRoomSwitch = sPath.useRoomSwitch;
            temp.index = sPath.index;
            temp.useTimer = sPath.useTimer;
            temp.timer = sPath.timer;
            temp.delay = sPath.delay;
            Vector3 position = new Vector3(data.position.x * Game.tileWidth, data.position.y * -Game.tileWidth, 0);
            position.z = Game.GetGobalDepth(position, data.floor);
            eventPathObj.transform.position = position;

            return eventPathObj;
        }
        else
        {
            // Data with no branch of its own, such as a plain event path, gets an empty path,
            // which removes itself as it has fewer than two points.
            Debug.Log(data.name);
            eventPathObj = Instantiate(EventPathPref);
        }

        // Shared placement: x scales by tileWidth and y by minus tileWidth, so higher rows sit
        // further down the screen. With tileWidth 1, tile (3, 2) becomes (3, -2, 0). The depth
        // stays 0 here; components such as SE_Block replace it in their Start.
        eventPathObj.transform.position = new Vector3(data.position.x * Game.tileWidth, data.position.y * -Game.tileWidth, 0);
        // The caller receives the instance already named and configured.
        return eventPathObj;

    }
}
