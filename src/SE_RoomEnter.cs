using UnityEngine;

public class SE_RoomEnter : MonoBehaviour
{
    public int floor;
    public Direction directionMove;
    public int tilesToMove;
    public bool enemyClear;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
}
