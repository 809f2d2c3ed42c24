/*
 * Event data for a sound: clip, delay, switch link, and value defaulting true.
 */
using UnityEngine;

public class SED_Sound : EventData
{
    public SwitchType switchType;
    public int index;
    public AudioClip audioClip;
    public float delay;
    public bool value = true;
}
