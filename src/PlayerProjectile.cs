/*
 * Moves a player shot each frame, testing first for enemies and then for walls with a short
 * horizontal ray at its center. A hit plays hitSound, damages any EnemyControl or BossControl,
 * fires the Animator's die trigger and stops the shot in place. A shot that lives for 5 seconds of
 * flight is destroyed, and its depth comes from GetProjectileDepth using floor.
 */
using UnityEngine;

public class PlayerProjectile : MonoBehaviour
{
    public AudioClip fireSound;
    public AudioClip hitSound;
    bool die;
    public int damage;
    public float speed;
    public int floor;
    public LayerMask enemyMask;
    public LayerMask collisionMask;
    /// <summary>
    /// Degrees subtracted from every angle the Direction setter chooses.
    /// </summary>
    public float rotation;
    Vector3 myTransform;
    Vector2 direction = new Vector2(0,1);
    public Vector2 Direction
    {
        get
        {
            return direction;
        }

        // Later checks win, so a diagonal faces up or down: (1, -1) with rotation 0 ends at 0
        // degrees.
        set
        {
            direction = value;
            if(direction.x > 0)
            {
                transform.localEulerAngles = new Vector3( 0, 0, 90 - rotation);
            }
            
            if(direction.x < 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, -90 - rotation);
            }
            
            if(direction.y > 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 180 - rotation);
            }
            
            if(direction.y < 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0 - rotation);
            }
        }
    }

    /// <summary>
    /// Normalizes the vector without touching the sprite angle: (3, 4) becomes (0.6, 0.8), so speed
    /// stays in units per second along any heading.
    /// </summary>
    public Vector2 DirectionNoRotate
    {
        set
        {
            direction = value;
            direction = direction.normalized;
        }
    }

    float time;

    void Start()
    {
        if(fireSound != null) Game.sound.PlaySound(fireSound);
    }

    void Update()
    {
        myTransform = transform.position;
        // Once die is set, the shot neither moves, checks for hits nor ages.
        if (die) return;

        // Enemies are tested first, so a shot that touches an enemy and a wall in the same frame
        // still deals its damage.
        CheckEnemy();
        CheckWalls();

        //Update Position
        if (time >= 5)
        {
            DestroyImmediate(gameObject);
            return;
        }
        time += Time.deltaTime;
        float dis = speed * Time.deltaTime;
        myTransform += new Vector3(dis * direction.x , dis * direction.y, 0);
        myTransform.z = Game.GetProjectileDepth(myTransform, floor);
        transform.position = myTransform;
    }

    public void CheckWalls()
    {
        RaycastHit2D raycastHit;

        // Only colliders whose z lies within one unit of the shot's z are hit, and this z is the
        // depth set on the previous frame.
        float minDepth = myTransform.z - 1;
        float maxDepth = myTransform.z + 1;

        // The ray runs 0.02 units from x-0.01, testing a thin line through the shot's center.
        raycastHit = Physics2D.Raycast(new Vector2(myTransform.x - 0.01f, myTransform.y), Vector2.right, 0.02f, collisionMask, minDepth, maxDepth);
        if (raycastHit.collider != null)
        {
            Game.sound.PlaySound(hitSound);
            Animator anim = GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetTrigger("die");
            }

            BoxCollider2D col = GetComponent<BoxCollider2D>();
            direction = Vector2.zero;
            die = true;
            return;
        }
    }

    public void CheckEnemy()
    {
        RaycastHit2D raycastHit;

        float minDepth = myTransform.z - 1;
        float maxDepth = myTransform.z + 1;

        raycastHit = Physics2D.Raycast(new Vector2(myTransform.x - 0.01f, myTransform.y), Vector2.right, 0.02f, enemyMask, minDepth, maxDepth);
        if (raycastHit.collider != null)
        {
            Game.sound.PlaySound(hitSound);
            EnemyControl enemeyControl = raycastHit.collider.gameObject.GetComponent<EnemyControl>();
            if(enemeyControl != null)
            {
               // direction is passed before it is zeroed below, so the enemy receives the shot's
               // heading.
               enemeyControl.TakeDamage(direction, damage, raycastHit.point, true);
            }

            BossControl bossControl = raycastHit.collider.gameObject.GetComponent<BossControl>();
            if(bossControl != null)
            {
                bossControl.TakeHit(damage, transform.position);
            }

            Animator anim = GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetTrigger("die");
            }

            BoxCollider2D col = GetComponent<BoxCollider2D>();
            // A zero direction together with the die flag stops all further movement.
            direction = Vector2.zero;
            die = true;
            return;
        }
    }

    public void PlayHitSound()
    {
        // Guarded against null, so nothing plays when no hitSound is assigned.
        if(hitSound != null) Game.sound.PlaySound(hitSound);
    }
}
