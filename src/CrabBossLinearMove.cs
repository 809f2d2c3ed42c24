/*
 * Moves the crab boss between random grid points in the arena. On entering the state it finds the
 * arena's corner with two short raycasts. It then picks a target and waits `delay` seconds before
 * each move. Each frame it steps toward the target, mirrors the target away from blocked or
 * too-low positions, sets the facing parameters and updates depth. Once three targets are reached,
 * it fires the "change" trigger.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class <c>CrabBossLinearMove</c> is a StateMachineBehavior that moves the crab boss
/// between random locations in the arena
/// </summary>
public class CrabBossLinearMove : StateMachineBehaviour
{
    /// <variable> collisionMask </variable> The layers that block the boss's movement
    public LayerMask collisionMask;

    /// <variable> delay </variable> The time waited before moving to a new location
    public float delay;



     /// <variable> minDistance </variable> The minimum distance to a new location
    public float minDistance;

    /// <variable> maxDistance </variable> The maximum distance to a new location
    public float maxDistance;
    public float moveSpeed;

    private float time;
    private Vector3 myTransform;
    private Vector2 targetLocation;
    private bool valid = true;
    private int count;
    private Vector2 origin;
    private float speed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The speed is read once on entry, so any change to the animator's "speed" during the
        // state has no effect until the state is entered again.
        speed = moveSpeed * animator.GetFloat("speed");
        origin = new Vector2();
        // The origin is set only if both rays hit within 2 units; otherwise it stays at (0,0) and
        // targets are placed relative to the world origin.
        RaycastHit2D left = Physics2D.Raycast(animator.transform.position, Vector2.left, 2, collisionMask);
        RaycastHit2D up = Physics2D.Raycast(animator.transform.position, Vector2.up, 2, collisionMask);
        if (left.collider != null && up.collider != null)
        {
            origin.x = left.point.x;
            origin.y = up.point.y;
        }
        time = 0;
        // GetLocation sets time to delay, which overrides the zero above, so the boss pauses
        // before its first move.
        GetLocation(animator.gameObject.transform.position);
        count = 0;
        animator.SetFloat("posY", 0);
        animator.SetFloat("posX", 0);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (time <= 0)
        {
            myTransform = animator.gameObject.transform.position;
            Vector2 newPosition = Vector2.MoveTowards(myTransform, targetLocation, speed * Time.deltaTime);
            // Tests the horizontal part of the step alone, at the candidate x and the current y,
            // shifted 0.16 down.
            if (!Game.IsLocationFree(new Vector2(newPosition.x, myTransform.y - 0.16f), collisionMask, true, 16 * 0.06f, 32 * 0.01f))
            {
                // Mirrors the target's x about the boss, new x = 2*boss x - old x, then re-steps.
                // For example, the boss at 1.0 with a target at 1.5 gets a new target at 0.5.
                targetLocation.x = myTransform.x - targetLocation.x + myTransform.x;
                newPosition = Vector2.MoveTowards(myTransform, targetLocation, speed * Time.deltaTime);
            }
            else if (!Game.IsLocationFree(new Vector2(myTransform.x, newPosition.y - 0.16f), collisionMask, true, 16 * 0.06f, 32 * 0.01f))
            {
                // Same mirroring for y when only the vertical part of the step is blocked.
                targetLocation.y = myTransform.y - targetLocation.y + myTransform.y;
                newPosition = Vector2.MoveTowards(myTransform, targetLocation, speed * Time.deltaTime);
            }
            else if (newPosition.y <= origin.y - 0.7f && targetLocation.y <= origin.y - 0.7f)
            {
                targetLocation.y = myTransform.y - targetLocation.y + myTransform.y;
                newPosition.y = myTransform.y;
                if (targetLocation.y <= origin.y - 0.7f)
                {
                    targetLocation.y += 0.16f;
                }
            }
            Vector2 direction = new Vector2(newPosition.x - myTransform.x, newPosition.y - myTransform.y);
            direction.Normalize();
            // The normalized x exceeds 0.65 when the step is within about 49 degrees of
            // horizontal, and then left/right facing wins.
            if (Mathf.Abs(direction.x) > 0.65f)
            {
                animator.SetFloat("posX", Mathf.Sign(direction.x));
                animator.SetFloat("posY", 0);
            }
            else
            {
                animator.SetFloat("posY", Mathf.Sign(direction.y));
                animator.SetFloat("posX", 0);
            }
            myTransform.x = newPosition.x;
            myTransform.y = newPosition.y;
            myTransform.z = Game.GetGobalDepth(myTransform + new Vector3(0, -0.4f, 0), animator.GetInteger("floor"));
            animator.gameObject.transform.position = myTransform;
            // Exact equality works because MoveTowards returns the target itself once it is within
            // one step.
            if (newPosition == targetLocation)
            {
                // count is the number of targets reached since the state was entered.
                count++;
                if (count >= 3)
                {
                    if (valid)
                    {
                        animator.SetTrigger("change");
                    }
                    else
                    {
                        GetLocation(myTransform);
                    }
                }
                else
                {
                    GetLocation(myTransform);
                }
            }
        }
        else
        {
            // While waiting, both facing parameters are zeroed.
            time -= Time.deltaTime;
            animator.SetFloat("posX", 0);
            animator.SetFloat("posY", 0);
        }
    }

    /// <summary>
    /// Picks a random target and retries until its distance from pos lies within [minDistance,
    /// maxDistance]. The integer Random.Range excludes its upper bound, so x runs 3..9 tiles right
    /// of origin and y 1..6 tiles below it. If 101 tries all fail, the last target is kept even
    /// though it lies out of range.
    /// </summary>
    private void GetLocation(Vector2 pos)
    {
        float distance = 0;
        int tries = 0;
        do
        {
            time = delay;
            int x, y;
            x = UnityEngine.Random.Range(3, 10);
            y = UnityEngine.Random.Range(1, 7);
            targetLocation = new Vector2(x * Game.tileWidth, y * -Game.tileWidth) + origin;
            distance = (pos - targetLocation).magnitude;
            tries++;
            if(tries > 100)
            {
                break;
            }
        } while (distance < minDistance || distance > maxDistance);
    }

    private void GetLocation2(Vector2 pos)
    {
        time = delay;
        int x, y;
        x = UnityEngine.Random.Range(3, 10);
        y = UnityEngine.Random.Range(1, 5);
        targetLocation = new Vector2(x * Game.tileWidth, y * -Game.tileWidth) + origin;
        float distance = (pos - targetLocation).magnitude;
        if(targetLocation.x < origin.x || targetLocation.y > origin.y)
        {
            Debug.Log(targetLocation);
            Debug.Log(origin);
            Debug.Log(x + " , " + y);
        }
        if(distance < minDistance || distance > maxDistance)
        {
            GetLocation(pos);
        }
    }
}
