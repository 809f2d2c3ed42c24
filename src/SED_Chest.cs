/*
 * Event data for a chest; itemMultipler defaults to 5, with optional listener fields.
 */
using UnityEngine;

public class SED_Chest : EventData
{
    public ItemType itemType;
    public int itemMultipler = 5;

    public int index;

    public bool useListener;
    public SwitchType listenSwitch;
    public int listenIndex;
}
