using UnityEngine;

public class SE_LightningNode : MonoBehaviour
{
    public int floor;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
}
