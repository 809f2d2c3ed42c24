/*
 * Event data pairing a beam type with an optional switch and inverse flag.
 */
using UnityEngine;

public class SED_LaserEmit : EventData
{
    public bool useSwitch;

    public BeamType beamType;
    public SwitchType switchType;
    public int index;

    public bool inverse;
}
