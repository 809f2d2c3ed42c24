/*
 * Fires a projectile prefab every fireTime seconds in a fixed direction, optionally only while a
 * switch is on. Start places the statue at its floor's depth, turns dir into a unit vector and
 * passes it to the Animator; Update counts time and, on each shot, gives the projectile the floor,
 * the direction and a spawn offset for that facing.
 */
using UnityEngine;

public class SE_TrapStatue : MonoBehaviour
{

    public bool useSwitch;
    public SwitchType switchType;
    public int index;

    public int floor;

    public GameObject projectile;
    public Direction dir;
    public float fireTime;

    float cTime = 0;
    Vector2 direction;

    Animator ani;

    // Use this for initialization
    void Start()
    {
        Vector3 newPos = transform.position;
        newPos.z = Game.GetGobalDepth(newPos, floor);
        transform.position = newPos;

        // A dir outside the four cases leaves direction at zero.
        if (dir == Direction.Down)
        {
            direction = new Vector2(0,-1);
        }
        else if(dir == Direction.Up)
        {
            direction = new Vector2(0, 1);
        }
        else if (dir == Direction.Left)
        {
            direction = new Vector2(-1, 0);
        }
        else if(dir == Direction.Right)
        {
            direction = new Vector2(1, 0);
        }

        ani = GetComponent<Animator>();
        ani.SetFloat("moveX", direction.x);
        ani.SetFloat("moveY", direction.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (useSwitch)
        {
            // A switch that is off resets the count, so once it turns on, the first shot comes a
            // full fireTime later.
            if (!Game.CheckSwitch(switchType, index))
            {
                cTime = 0;
                return;
            }
        }


        // The firing frame adds no time, so shots are one frame more than fireTime apart; a
        // fireTime of 0 or below fires every frame.
        if (cTime < fireTime)
        {
            cTime += Time.deltaTime;
        }
        else
        {
            cTime = 0;
            Projectile p = Instantiate(projectile).GetComponent<Projectile>();
            p.floor = floor;
            p.Direction = direction;
            

            if (dir == Direction.Down)
            {
                p.gameObject.transform.position = transform.position + new Vector3(0, -.16f, 0);
            }
            else if(dir == Direction.Up)
            {
                p.gameObject.transform.position = transform.position + new Vector3(0, .32f, 0);
            }
            else if (dir == Direction.Left)
            {
                p.gameObject.transform.position = transform.position + new Vector3(-.16f, .04f, 0);
            }
            else if (dir == Direction.Right)
            {
                p.gameObject.transform.position = transform.position + new Vector3(.16f, .04f, 0);
            }

            
        }

    }
}
