/*
 * Drives a door's Animator from a game switch, setting its "open" parameter each frame of Play and
 * freezing the animation otherwise; the two public methods play the open and close clips through
 * Game.sound.
 */
using UnityEngine;

public class SE_SwitchDoor : MonoBehaviour
{

    public SwitchType switchType;
    public int index;
    public bool reverse;
    public int floor;
    public AudioClip openDoor;
    public AudioClip closeDoor;

    Animator ani;
    BoxCollider2D box;

    bool isOpen = false;

    // Use this for initialization
    void Start()
    {
        Vector3 newPos = transform.position;
        newPos.z = Game.GetGobalDepth(newPos, floor);
        transform.position = newPos;

        ani = GetComponent<Animator>();
        // Begins open, with the first child's collider disabled, until Update reads the switch.
        ani.SetBool("open", true);
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        if (box == null)
        {
            Debug.Break();
        }
        box.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.gameState != GameState.Play)
        {
            // Speed 0 holds the door mid-animation outside Play.
            ani.speed = 0;
            return;
        }
        else
        {
            ani.speed = 1;
        }
        CheckSwitch();
    }

    void CheckSwitch()
    {
        bool switchOn = Game.CheckSwitch(switchType, index);

        // Open is switch XOR reverse: a switch that is on, with reverse set, gives a closed door.
        if (switchOn != reverse)
        {
            isOpen = true;
        }
        else
        {
            isOpen = false;
        }

        ani.SetBool("open", isOpen);
    }

    public void PlayOpenDoor()
    {
        Game.sound.PlaySound(openDoor);
    }

    public void PlayCloseDoor()
    {
        Game.sound.PlaySound(closeDoor);
    }
}
