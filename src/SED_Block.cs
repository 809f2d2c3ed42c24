/*
 * Event data for a block: switch type, index and reverse flag.
 */
using UnityEngine;

public class SED_Block : EventData
{
    public SwitchType switchType;
    public int index;
    public bool reverse;
}
