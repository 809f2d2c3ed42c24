/*
 * Event data with an optional switch, given by type and index.
 */
using UnityEngine;

public class SED_LightningNode : EventData
{
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
}
