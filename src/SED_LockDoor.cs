/*
 * Event data for a lock door: dungeon number plus switch type and index.
 */
using UnityEngine;

public class SED_LockDoor : EventData
{
    public int dungeonNumber;
    public SwitchType switchType;
    public int index;
}
