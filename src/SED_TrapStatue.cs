/*
 * Event data for a trap statue: facing, fire time and optional switch.
 */
using UnityEngine;

public class SED_TrapStatue : EventData
{
    public bool useSwitch;
    public SwitchType switchType;
    public int index;

    public Direction facing;
    public float fireTime;
}
