/*
 * Runs a block driven by a switch. Each frame it reads a shared switch and either raises the block
 * to its solid depth with its child collider on, or drops it to floor depth with the collider off.
 * reverse swaps which switch state counts as on.
 */
using UnityEngine;

public class SE_Block : MonoBehaviour
{
    public int floor;
    public SwitchType switchType = SwitchType.Room;  //type of switch that is listening (room, forge, item, etc)
    public int index;

    public bool reverse;
    bool isOn;

    Animator ani;
    BoxCollider2D box;
    Vector3 myTransform;

    // Use this for initialization
    void Start ()
    {
        Vector3 position = transform.position;
        position.z = Game.GetGobalDepth(position, floor);
        transform.position = position;
        // Starts in the state set by reverse; Update replaces it with the real switch state on the
        // first frame.
        isOn = reverse;
        ani = GetComponent<Animator>();
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        box.enabled = false;

        if (isOn)
        {
            // Play jumps straight to the matching clip, so the block does not animate a change
            // when it loads.
            ani.Play("BlockOn");
        }
        else
        {
            ani.Play("BlockOff");
        }

        ani.SetBool("on", isOn);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Game.CheckSwitch(switchType, index))
        {
            // The collider always follows isOn: with reverse false and the switch set, the block
            // is on and solid.
            isOn = !reverse;
            box.enabled = !reverse;
        }
        else
        {
            isOn = reverse;
            box.enabled = reverse;
        }

        if (isOn)
        {
            myTransform = transform.position;
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
            transform.position = myTransform;
        }
        else
        {
            myTransform = transform.position;
            // An off block sinks to plain floor depth, so it draws beneath objects on that floor.
            myTransform.z = Game.GetFloorDepth(floor);
            transform.position = myTransform;
        }

        ani.SetBool("on", isOn);
    }
}
