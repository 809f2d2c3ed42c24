/*
 * Event data for a spike trap: switch type, index and reverse flag.
 */
using UnityEngine;

public class SED_SpikeTrap : EventData
{
    public SwitchType switchType;
    public int index;
    public bool reverse;
}
