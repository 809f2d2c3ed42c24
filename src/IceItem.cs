/*
 * Moves an ice shot in a straight line each frame and destroys it with effect 13 when it touches
 * an enemy or a wall, or once it has travelled tileRange units. Enemy contact freezes any
 * EnemyControl for freezeDuration, and wall contact plays the ice-break sound. Init places the
 * shot, and the Direction setter turns its sprite to face the way it travels.
 */
using UnityEngine;

public class IceItem : MonoBehaviour
{
    public AudioClip shotSound;
    public AudioClip[] freezeWaterSounds;
    public AudioClip freezeEnemySound;
    /// <summary>
    /// Starts at the check interval so the very first frame already tests for enemies.
    /// </summary>
    float timer = 0.04f;
    public int tileRange;
    [HideInInspector] public int floor;
    float distance;
    public float speed;
    public float freezeDuration;
    Vector3 myTransform;
    public LayerMask freezeMask;
    public LayerMask collisionMask;
    public LayerMask enemyMask;
    Vector2 direction;
    /// <summary>
    /// Later checks win, so a diagonal takes its y angle: (1, 1) ends at 90 degrees.
    /// </summary>
    public Vector2 Direction
    {
        get
        {
            return direction;
        }

        set
        {
            direction = value;
            if (direction.x > 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            if (direction.x < 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, -180);
            }

            if (direction.y > 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 90);
            }

            if (direction.y < 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, -90);
            }
        }
    }

    void Start()
    {
        //Play sound
        Game.sound.PlaySound(shotSound);
    }

    /// <summary>
    /// Writes the direction field directly, so the sprite keeps its current rotation unless
    /// Direction is also set.
    /// </summary>
    public void Init(Vector3 pos, Vector2 dir, int Floor)
    {
        floor = Floor;
        transform.position = pos;
        direction = dir;
    }

    void Update()
    {


        // Enemies are tested about every 0.04 seconds, while walls are tested on every frame.
        bool check = false;
        if (timer >= 0.04f)
        {
            check = true;
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }

        myTransform = transform.position;


        // The raycasts only report colliders within one unit of the shot's z, so objects at other
        // depths are passed through.
        float minDepth = myTransform.z - 1;
        float maxDepth = myTransform.z + 1;

        RaycastHit2D raycastHit;
        float Y;

        float X = myTransform.x - 0.04f;
        // Three horizontal rays at y offsets of -0.04, 0 and +0.04, each 0.08 long and starting
        // from x-0.04, sweep a 0.08 square centered on the shot.
        for (int i = -1; i < 2; i++)
        {
            Y = myTransform.y + (0.04f * i);
            if (check)
            {
                raycastHit = Physics2D.Raycast(new Vector2(X, Y), Vector2.right, 0.08f, enemyMask, minDepth, maxDepth);
                if (raycastHit.collider != null)
                {
                    EnemyControl enemyControl = raycastHit.collider.GetComponent<EnemyControl>();

                    // Any enemy-layer hit ends the shot, even when the collider has no
                    // EnemyControl to freeze.
                    if (enemyControl != null)
                    {
                        enemyControl.ApplyFreeze(freezeDuration);
                    }

                    Game.sound.PlaySound(freezeEnemySound);
                    Game.roomManager.CreateEffect(13, transform.position);
                    Destroy(gameObject);
                    return;
                }
            }

            raycastHit = Physics2D.Raycast(new Vector2(X, Y), Vector2.right, 0.08f, collisionMask, minDepth, maxDepth);
            if (raycastHit.collider != null)
            {
                Game.sound.PlayIceBreak();
                Game.roomManager.CreateEffect(13, transform.position);
                Destroy(gameObject);
                return;
            }
        }
        // Range is measured in world units: at speed 2 and tileRange 3, the shot vanishes after
        // 1.5 seconds.
        distance += speed * Time.deltaTime;

        if (distance >= tileRange)
        {
            // Destroy takes effect at the end of the frame, so the position is still valid when
            // the effect is created.
            Destroy(gameObject);
            Game.roomManager.CreateEffect(13, transform.position);
            return;
        }

        myTransform.z = Game.GetGobalDepth(myTransform, floor);

        myTransform.x += direction.x * speed * Time.deltaTime;
        myTransform.y += direction.y * speed * Time.deltaTime;

        transform.position = myTransform;

    }

    public void Burst()
    {

    }
}
