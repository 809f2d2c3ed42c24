using UnityEngine;

public class SE_FloorChange : MonoBehaviour
{
    public int floor;
    public int floorChange;
}
