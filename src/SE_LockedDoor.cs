using UnityEngine;

public class SE_LockedDoor : MonoBehaviour
{
    public SwitchType switchType;
    public int index;
    public int floor;
    public int dungeonNumber;
}
