/*
 * Event data for a fire trap: switch link, timing values and tile width.
 */
using UnityEngine;

public class SED_FireTrap : EventData
{
    public bool useSwitch;

    public SwitchType switchType;
    public int index;

    public float startDelay;
    public float offTime;
    public float runTime;

    public int tileWidth;
}
