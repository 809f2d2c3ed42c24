/*
 * Event data for a switch door: switch type, index and reverse flag.
 */
using UnityEngine;

public class SED_SwitchDoor : EventData
{
    public SwitchType switchType;
    public int index;

    public bool reverse;
}
