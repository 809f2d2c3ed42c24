/*
 * Event data for an item; switchType defaults to Item, and itemMultipler starts at 0, unlike
 * SED_Chest's 5.
 */
using UnityEngine;

public class SED_Item : EventData
{
    public SwitchType switchType = SwitchType.Item;

    public ItemType itemType;
    public int index;
    public int itemMultipler;

    public bool useListener;
    public SwitchType listenSwitch;
    public int listenIndex;
}
