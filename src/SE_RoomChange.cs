using UnityEngine;

public class SE_RoomChange : MonoBehaviour
{
    public int floor;
    public Direction dir;
    public int tiles;
}
