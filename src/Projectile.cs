/*
 * Moves a projectile in a straight line each frame and removes it after five seconds or when a
 * short raycast at its position hits something in collisionMask. Start plays the fire sound once.
 * Update caches the position, checks walls, ages the projectile, moves it and takes its z depth
 * from Game's helpers. The two Direction setters set the heading, and only Direction also turns
 * the sprite.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public AudioClip fireSound;
    public AudioClip hitSound;

    public int damage;
    public float speed;
    /// <summary>
    /// Defaults to straight up. Only DirectionNoRotate normalizes, so a vector set through
    /// Direction scales the travel speed by its length.
    /// </summary>
    private Vector2 direction = new Vector2(0, 1);
    public int floor = 0;
    public LayerMask collisionMask;
    public float depthTimer = 0.0f;

    private Vector3 myTransform;

    private float time = 0.0f;

    //if pressed at an angle
    public float rotation = 0;

	// Use this for initialization
	void Start ()
    {
        if (fireSound != null)
        {
            Game.sound.PlaySound(fireSound);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Cached first so CheckWalls tests where the projectile was before this frame's move.
        myTransform = transform.position;

        CheckWalls();

        //destroy after awhile
        if (time >= 5.0f)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        // Age grows after the check, so removal happens on the first frame that starts with five
        // or more seconds accumulated.
        time += Time.deltaTime;

        float move = speed * Time.deltaTime;
        myTransform = myTransform + new Vector3(move * direction.x, move * direction.y, 0);

        if (depthTimer > 0.0f)
        {
            depthTimer -= Time.deltaTime;
            // While depthTimer runs, z sits 0.1 below the global depth for this floor; once it
            // runs out, the projectile depth is used.
            myTransform.z = Game.GetGobalDepth(myTransform, floor) - 0.1f;
        }
        else
        {
            myTransform.z = Game.GetProjectileDepth(myTransform, floor);
        }

        transform.position = myTransform;

	}

    public Vector2 Direction
    {
        get { return direction; }
        set
        {
            direction = value;

            if (direction.x > 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 90 - rotation);
            }
            if (direction.x < 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, -90 - rotation);
            }
            // The checks run in order and each one overwrites the last, so y wins on diagonals:
            // (1, 1) ends at 180 - rotation, not 90 - rotation.
            if (direction.y > 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 180 - rotation);
            }
            if (direction.y < 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0 - rotation);
            }
        }
    }

    public Vector2 DirectionNoRotate
    {
        set
        {
            direction = value;
            direction = direction.normalized;
        }
    }

    public void CheckWalls()
    {
        float z1 = myTransform.z - 1;
        float z2 = myTransform.z + 1;
        // Casts 0.02 units rightward from 0.01 left of centre, a tiny segment through the
        // projectile, and only hits colliders whose depth is within 1 of its z.
        RaycastHit2D hitX = Physics2D.Raycast(new Vector2(myTransform.x - 0.01f, myTransform.y), Vector2.right, 0.02f, collisionMask, z1, z2);

        if(hitX.collider != null)
        {
            // Needs a DamagePlayer component on the same object.
            GetComponent<DamagePlayer>().DestroyProjectile();
        }
    }

    public void PlayHitSound()
    {
        if (hitSound != null)
        {
            Game.sound.PlaySound(hitSound);
        }
    }
}
