/*
 * Runs a walking enemy that fires a beam, as a four-state machine stepped once per Run call. Move
 * walks one tile; at the tile's end it switches to Charge if the target is in sight, otherwise it
 * picks a new direction. Charge waits chargeTime, or drops to Idle if sight is lost. Fire spawns
 * one beam, keeps it for beamTime, then destroys it and goes Idle. Idle waits idleTime and returns
 * to Move. The states share one timer, which is reset on each change.
 */
using UnityEngine;

public class EB_Monova : EnemyBehavior
{
    public float chargeTime;
    public float beamTime;
    public float idleTime;

    public GameObject beamPref;
    public AudioClip chargeSound1;
    public AudioClip chargeSound2;
    public AudioClip chargeSound3;

    public float turn = 0.5f;
    public float homing = 0.75f;

    /// <summary>
    /// Starting in Move means the first Run calls walk a tile before any charge can begin.
    /// </summary>
    private State state = State.Move;

    /// <summary>
    /// Distance covered on the current tile, counted up to Game.tileWidth and reset to 0 for each
    /// new tile.
    /// </summary>
    private float pos;

    private enum State
    {
        Idle,
        Move,
        Charge,
        Fire
    }

    private EnemyControl e;
    /// <summary>
    /// One timer is used by Idle, Charge and Fire, so every state change sets it back to 0.
    /// </summary>
    private float timer;

    /// <summary>
    /// Makes sure only one beam is spawned per Fire phase; it is cleared when Charge begins.
    /// </summary>
    private bool fired;
    private bool inSight;

    private GameObject beam;

    public override void Init(EnemyControl E)
    {
        e = E;
        e.ChooseDirection(homing, turn);
    }


    public void Update()
    {
        // Destroys the beam as soon as health reaches zero or less, in Update rather than Run.
        if (e.health <= 0 && beam != null)
        {
            Destroy(beam);
        }

    }

    private void OnDestroy()
    {
        if (beam != null)
        {
            Destroy(beam);
        }
    }

    public override void Run()
    {
        // Sight is checked once per Run call. The Charge and Move branches and the charge sound
        // methods all use this result.
        inSight = false;
        if (e.CheckSight())
        {
            inSight = true;
        }
        
        if (state == State.Idle)
        {
            e.animator.SetInteger("state", 0);
            if (timer >= idleTime)
            {
                state = State.Move;
                pos = 0f;
                e.ChooseDirection(homing, turn);
                timer = 0;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
        else if (state == State.Fire)
        {
            if (!fired)
            {
                beam = Instantiate(beamPref);

                // This local Vector3 hides the float field pos for the rest of this block.
                Vector3 pos = transform.position;

                // Only the first nonzero component is used, x before y. A direction of (1, 1) gets
                // the right-hand offset (.2, .09), and a zero direction gets no offset.
                if (e.direction.x > 0)
                { pos += new Vector3(.2f, .09f); }else if (e.direction.x < 0)
                { pos += new Vector3(-.2f, .09f); }
                else if(e.direction.y > 0)
                { pos += new Vector3(0, .3f); }
                else if (e.direction.y < 0 )
                { pos += new Vector3(0, -.06f); }

                pos.z = Game.GetGobalDepth(pos, e.floor);

                beam.transform.position = pos;

                EyeBeam beamControl = beam.GetComponent<EyeBeam>();
                beamControl.direction = e.direction;
                beamControl.floor = e.floor;

                fired = true;
            }

            e.animator.SetInteger("state", 3);

            // The beam is destroyed here when the phase ends. Update and OnDestroy also remove it
            // if the enemy dies or is destroyed first.
            if (timer >= beamTime)
            {
                if(beam != null)
                {
                    Destroy(beam);
                }
                Debug.Log("Fire To Idle");
                state = State.Idle;
                timer = 0;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
        else if (state == State.Charge)
        {
            e.animator.SetInteger("state", 2);
            // Losing sight during the charge cancels it and goes to Idle without firing.
            if(!inSight)
            {
                timer = 0;
                state = State.Idle;
                return;
            }

            if (timer >= chargeTime)
            {
                state = State.Fire;
                timer = 0;
            }else
            {
                timer += Time.deltaTime;
            }
        }
        else if (state == State.Move)
        {
            e.animator.SetInteger("state", 1);
            if (pos < Game.tileWidth)
            {
                e.Move(ref pos, Game.tileWidth);
                // Sight is only checked once a full tile is done, so a charge can never start
                // mid-tile.
                if (pos >= Game.tileWidth)
                {
                    timer = 0;
                    pos = 0f;
                    if (inSight)
                    {
                        fired = false;
                        state = State.Charge;
                    }
                    else
                    {
                        pos = 0f;
                        e.ChooseDirection(homing, turn);
                    }
                }
            }
        }
    }

    private void PlayCharge1()
    {
        Game.sound.PlaySound(chargeSound1);
    }

    private void PlayCharge2()
    {
        // This sound and the third one only play while the latest Run call saw the target.
        if (inSight)
        {
            Game.sound.PlaySound(chargeSound2);
        }
    }

    private void PlayCharge3()
    {
        if (inSight)
        {
            Game.sound.PlaySound(chargeSound3);
        }
    }
}
