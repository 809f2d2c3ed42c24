/*
 * Runs a wall that a bomb can break. Its broken state lives in the shared BombWall switch at
 * bombWallIndex, so a wall broken earlier loads already open.
 */
using UnityEngine;

public class SE_BombWall : MonoBehaviour
{
    public int floor;

    bool broken;
    public int bombWallIndex;

    Animator ani;
    // Use this for initialization
    void Start ()
    {
        Vector3 position = transform.position;
        position.z = Game.GetFloorDepth(floor);
        transform.position = position;
        ani = GetComponent<Animator>();
        // A wall broken earlier gets the broken animator flag and skips the break animation.
        if (Game.CheckSwitch(SwitchType.BombWall, bombWallIndex))
        {
            Disable();
            ani.SetBool("broken", true);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void BreakWall()
    {
        // This guard makes repeated hits record the switch and play the break animation only once.
        if (!broken)
        {
            broken = true;
            Disable();
            Game.UpdateSwitch(SwitchType.BombWall, bombWallIndex, true);
            ani.SetBool("break", true);
        }
    }

    void Disable()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
    }
}
