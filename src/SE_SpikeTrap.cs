using UnityEngine;

public class SE_SpikeTrap : MonoBehaviour
{
    public int floor;
    public SwitchType switchType;
    public int index;
    public bool reverse;
}
