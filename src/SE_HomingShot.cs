using UnityEngine;

public class SE_HomingShot : MonoBehaviour
{
    public bool useRoomSwitch;
    public int index;
    public bool useTimer;
    public float timer;
    public float delay;
}
