using UnityEngine;

public class SE_FireTrap : MonoBehaviour
{
    public int floor;
    public float runTime;
    public float offTime;
    public int tileWidth;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
    public float startDelay;
}
