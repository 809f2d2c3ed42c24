using UnityEngine;

/// <summary>
/// Spikes raised while the switch is on, or while it is off when reverse is set, as SE_Block. The
/// child's collider hurts the player only while they are up.
/// </summary>
public class SE_SpikeTrap : MonoBehaviour
{
    public int floor;
    public SwitchType switchType;
    public int index;
    public bool reverse;

    public AudioClip spikeUp;
    public AudioClip spikeDown;

    Animator ani;
    BoxCollider2D box;
    bool isOn;

    void Start()
    {
        Vector3 position = transform.position;
        position.z = Game.GetFloorDepth(floor);
        transform.position = position;
        ani = GetComponent<Animator>();
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        isOn = Game.CheckSwitch(switchType, index) != reverse;
        box.enabled = isOn;
        ani.SetBool("on", isOn);
    }

    void Update()
    {
        bool on = Game.CheckSwitch(switchType, index) != reverse;
        if (on != isOn)
        {
            Game.sound.PlaySound(on ? spikeUp : spikeDown);
        }
        isOn = on;
        box.enabled = isOn;
        ani.SetBool("on", isOn);
    }
}
