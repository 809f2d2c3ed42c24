/*
 * Event data with optional room switch index and optional delay/timer values.
 */
using UnityEngine;

public class SED_HomingShot : EventData
{
    public bool useRoomSwitch;
    public int index;

    public bool useTimer;
    public float delay;
    public float timer;
}
