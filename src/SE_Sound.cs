using UnityEngine;

public class SE_Sound : MonoBehaviour
{
    public SwitchType switchType;
    public int index;
    public bool value;
    public AudioClip sound;
    public float delay;
}
