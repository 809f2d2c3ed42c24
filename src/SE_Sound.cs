using UnityEngine;

/// <summary>
/// Plays its clip once, delay seconds after its switch first reads value.
/// </summary>
public class SE_Sound : MonoBehaviour
{
    public SwitchType switchType;
    public int index;
    public bool value;
    public AudioClip sound;
    public float delay;

    bool waiting;
    float timer;

    void Update()
    {
        if (!waiting)
        {
            if (Game.CheckSwitch(switchType, index) == value)
            {
                waiting = true;
                timer = delay;
            }
            return;
        }

        if (timer > 0)
        {
            timer -= Time.deltaTime;
            return;
        }

        Game.sound.PlaySound(sound);
        enabled = false;
    }
}
