using UnityEngine;

public class SE_SteamTrap : MonoBehaviour
{
    public int floor;
    public Direction dir;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;
    public float particleSpeed;
    public float particleLife;
    public float particleEmit;
    public float startDelay;
    public float duration;
    public float restTime;
}
