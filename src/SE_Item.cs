using UnityEngine;

public class SE_Item : MonoBehaviour
{
    public int floor;
    public SwitchType switchType = SwitchType.Item;
    public ItemType itemType;
    public int index;
    public int listenIndex;
    public SwitchType listenSwitch;
    public bool useListener;
    public int itemMultipler;
    public bool useIndex = true;

    public void CollectItem()
    {
    }
}
