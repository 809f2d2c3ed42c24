/*
 * Event data giving a room index and an optional forced switch by type and index.
 */
using UnityEngine;

public class SED_WeightSwitch : EventData
{
    public int roomIndex;
    public bool useForceSwitch;
    public SwitchType switchType;
    public int index;
}
