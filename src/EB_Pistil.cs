/*
 * Walks tile by tile and pauses to charge after a set number of finished tiles. When chargeTime
 * has passed, it counts again from zero. FireShot spawns a projectile aimed at where the player is
 * at the moment it is called.
 */
using UnityEngine;

public class EB_Pistil : EnemyBehavior
{
    public int movesBetweenShot;
    public float chargeTime;

    public float turn = 0.5f;

    public float homing = 0.75f;

    public GameObject projectilePref;

    private float pos;
    private EnemyControl e;
    private int moves;
    private float timer;
    /// <summary>
    /// While this is true, Run only advances the timer and the enemy does not move.
    /// </summary>
    private bool charge;

    public override void Init(EnemyControl E)
    {
        e = E;
        e.ChooseDirection(homing, turn);
    }

    public override void Run()
    {
        if (charge)
        {
            if (timer >= chargeTime)
            {
                e.animator.SetBool("charge", false);
                charge = false;
                // Restarts tile progress and the move count so the next cycle walks
                // movesBetweenShot tiles again.
                pos = 0;
                e.ChooseDirection(homing, turn);
                moves = 0;
                timer = 0f;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
        else if (pos < Game.tileWidth)
        {
            e.Move(ref pos, Game.tileWidth);
            if (pos >= Game.tileWidth)
            {
                moves++;
                // The count starts at 1 after the first tile, so a movesBetweenShot of 0 or less
                // never triggers a charge.
                if (moves == movesBetweenShot)
                {
                    e.animator.SetBool("charge", true);
                    charge = true;
                    // Returning before pos is reset leaves it at Game.tileWidth, so no movement
                    // happens during the charge.
                    return;
                }
                pos = 0;
                e.ChooseDirection(homing, turn);
            }
        }
    }

    public void FireShot()
    {
        GameObject proj = Instantiate(projectilePref);
        Projectile projectile = proj.GetComponent<Projectile>();
        projectile.transform.position = transform.position + new Vector3(0, .14f);
        // The direction is the raw offset from the projectile's spawn point to the player. Its
        // length grows with distance.
        projectile.DirectionNoRotate = new Vector2(Game.player.transform.position.x - projectile.transform.position.x, Game.player.transform.position.y - projectile.transform.position.y);
        projectile.floor = e.floor;
    }
}
