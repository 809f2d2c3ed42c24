/*
 * Runs a door that stays closed while any enemy in the current room is alive. Each frame in play
 * it scans the room's dead flags. Once all are dead, it waits delay seconds before telling the
 * animator to open. Outside play, the animator is paused.
 */
using UnityEngine;

public class SE_EnemyDoor : MonoBehaviour
{
    public int floor;

    Animator ani;
    BoxCollider2D box;

    public AudioClip openDoor;
    public AudioClip closeDoor;

    float delay = 0.75f;
    float curDelay;

    /// <summary>
    /// The door starts open; the first check closes it if any enemy in the room is still alive.
    /// </summary>
    bool isOpen = true;

	// Use this for initialization
	void Start ()
    {
        Vector3 position = transform.position;
        position.z = Game.GetGobalDepth(position, floor);
        transform.position = position;
        ani = GetComponent<Animator>();
        ani.SetBool("open", true);
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        box.enabled = false;
        CheckRoomClear();
    }
	
	// Update is called once per frame
	void Update ()
    {
        
        // Setting animator speed to 0 freezes the door mid-animation during menus or events
        // without changing its state.
        if (Game.gameState != GameState.Play)
        {
            ani.speed = 0;
            return;
        }
        ani.speed = 1;
        CheckRoomClear();
    }

    void CheckRoomClear()
    {
        bool roomClear = true;

        // The scan stops at the first living enemy. An empty list counts as cleared.
        for (int i = 0; i < Game.roomManager.enemyDeadList[Game.roomManager.currentRoom].Count; i++)
        {
            if (!Game.roomManager.enemyDeadList[Game.roomManager.currentRoom][i])
            {
                roomClear = false;
                break;
            }
        }

        if (roomClear)
        {
            // curDelay is never reset here, so the 0.75 second wait, about 45 frames at 60 fps,
            // happens only once per door. Later clears open it at once.
            if (curDelay < delay)
            {
                curDelay += Time.deltaTime;
                return;
            }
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
