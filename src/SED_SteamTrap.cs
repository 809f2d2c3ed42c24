/*
 * Event data for a steam trap with an optional switch. Its defaults are particle speed 0.4, life 2
 * and emit 10, and a cycle of 2 delay, 4 duration and 2 rest.
 */
using UnityEngine;

public class SED_SteamTrap : EventData
{
    public bool useSwitch;
    public SwitchType switchType;
    public int index;

    public float particleSpeed = 0.4f;
    public float particleLife = 2.0f;
    public float particleEmit = 10.0f;

    public float startDelay = 2.0f;
    public float duration = 4.0f;
    public float restTime = 2.0f;
}
