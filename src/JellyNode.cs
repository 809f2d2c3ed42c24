/*
 * A boss node that moves through three phases, and MedusaBoss calls its Init, StartPhase2 and
 * StartBreak. In phase 1 the first hit turns it on. After extendDelayTime it opens and its arm
 * grows, and Rotate places the node and four spark objects along that arm around a root point. In
 * phase 2 it charges on a timer, and while charged it shows a shock and turns its sparks on; a hit
 * while charged discharges it and restarts the timer. StartBreak enters phase 3: the sparks are
 * destroyed and the node travels diagonally, bouncing off walls and the player, found by short
 * raycasts. Start must run before Rotate, because Rotate reads the sparks it creates.
 */
using UnityEngine;

public class JellyNode: BossControl {
    private enum NodeState {
        phase1,
        phase2,
        phase3
    }

    /// <summary>
    /// Cooldown after a player bounce. CheckCollision counts it down only on frames where no wall
    /// was hit, and while it is positive the player rays are skipped.
    /// </summary>
    private float delay;

    private MedusaBoss boss;
    private NodeState nodeState;

    /// <summary>
    /// Speed in phase 3. moveDirection has components of ±1, so the actual diagonal speed is about
    /// 1.41 times this value.
    /// </summary>
    public float breakModeSpeed;
    private float bounceDelay = 0.5f;

    private Direction direction;
    private Vector2 moveDirection;
    public LayerMask collisionMask, playerMask;

    public GameObject sparkGO;
    private GameObject spark1, spark2, spark3, spark4;
    Animator sAni1, sAni2, sAni3, sAni4;

    /// <summary>
    /// Arm length used by Rotate. Once extended, it grows at one unit per second from 0.1 to 0.5,
    /// so it reaches full length after 0.4 s.
    /// </summary>
    private float scale = 0.1f;

    [HideInInspector]
    public bool extend;
    public float chargeTime;
    public float extendDelayTime;
    private float extendDelay;
    /// <summary>
    /// Starts at 0, so the first phase-2 Update finds it expired and charges the node at once.
    /// </summary>
    private float currentCharge;

    [HideInInspector]
    public bool charged;
    /// <summary>
    /// Latches the first hit of a frame. Update clears it, so any further hits in the same frame
    /// are ignored.
    /// </summary>
    private bool hit;
    private bool on;
    private float flashTimer;
    public float flashAmount = 0.2f;
    private bool flashHit;

    public AudioClip deactivateSound;
    public AudioClip[] deploySounds;
    public AudioClip bounceSound;

    private BoxCollider2D box;
    private SpriteRenderer sr;
    private Animator ani;

    /// <summary>
    /// In phase 1 every accepted hit calls FlashHit, but the armor effect plays only once the node
    /// is already on. In phase 2 a charged node is discharged and its charge timer restarted. Every
    /// other case just shows the armor effect.
    /// </summary>
    public override void TakeHit(int damage, Vector2 hitPos) {
        if(hit) {
            return;
        }
        hit = true;

        if(nodeState == NodeState.phase1) {
            if(on) {
                Game.sound.PlayArmorHit();
                // The effect's z is nudged toward the camera so that it draws in front of the
                // node.
                Game.roomManager.CreateEffect(5, new Vector3(hitPos.x, hitPos.y, this.transform.position.z - 0.01f));
            }
            FlashHit();
        } else if(nodeState == NodeState.phase2) {
            if(charged) {
                Game.sound.PlaySound(deactivateSound);
                charged = false;
                currentCharge = chargeTime;
                flashTimer = 0.05f;
                // The flash is applied at once, and Update keeps it while flashTimer stays
                // positive.
                sr.material.SetFloat("_FlashAmount", 1f);
            } else {
                Game.sound.PlayArmorHit();
                Game.roomManager.CreateEffect(5, new Vector3(hitPos.x, hitPos.y, this.transform.position.z - 0.01f));
            }
        } else {
            Game.sound.PlayArmorHit();
            Game.roomManager.CreateEffect(5, new Vector3(hitPos.x, hitPos.y, this.transform.position.z - 0.01f));
        }
    }

    /// <summary>
    /// Each call restarts extendDelay, so repeated hits before the node opens keep postponing the
    /// opening.
    /// </summary>
    public void FlashHit() {
        Game.sound.PlaySound(deploySounds[Random.Range(0, deploySounds.Length)]);
        on = true;
        flashTimer = 0.05f;
        sr.material.SetFloat("_FlashAmount", 1f);
        extendDelay = extendDelayTime;
    }

    public void StartPhase2() {
        // The transition happens only from phase 1, so a node in phase 3 never returns to phase 2.
        if(nodeState == NodeState.phase1) { 
            nodeState = NodeState.phase2;
        }
    }

    /// <summary>
    /// Places the node at the full arm length and the sparks at 20%, 40%, 60% and 80% of it along
    /// one line from root. For example, with scale 0.5 and spin 0, the node sits at root.x − 0.5
    /// and spark1 at root.x − 0.1.
    /// </summary>
    public void Rotate(Vector3 root, float spin) {
        SetSparkRotation(root, spin, 1f, this.gameObject);
        SetSparkRotation(root, spin, 0.2f, spark1);
        SetSparkRotation(root, spin, 0.4f, spark2);
        SetSparkRotation(root, spin, 0.6f, spark3);
        SetSparkRotation(root, spin, 0.8f, spark4);
    }

    private void SetSparkRotation(Vector3 root, float spin, float distance, GameObject obj) {
        // The minus sign puts objects on the side opposite the (cos, sin) direction of spin.
        obj.transform.position = root - scale * distance * new Vector3(Mathf.Cos(spin), Mathf.Sin(spin), 0);
        Vector3 pos = obj.transform.position;
        // The depth is computed after x and y are set, so it follows the new position on the
        // boss's floor.
        pos.z = Game.GetGobalDepth(pos, boss.floor);
        obj.transform.position = pos;
    }

    public void Init(MedusaBoss Boss) {
        boss = Boss;
    }

    // Use this for initialization
    void Start () {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        ani = GetComponent<Animator>();

        // The sparks are separate root objects rather than children of the node, which is why
        // StartBreak destroys them itself.
        spark1 = Instantiate(sparkGO);
        spark2 = Instantiate(sparkGO);
        spark3 = Instantiate(sparkGO);
        spark4 = Instantiate(sparkGO);

        sAni1 = spark1.GetComponent<Animator>();
        sAni2 = spark2.GetComponent<Animator>();
        sAni3 = spark3.GetComponent<Animator>();
        sAni4 = spark4.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update () {
        hit = false;
        Vector3 pos = transform.position;
        // The opening countdown runs only after FlashHit has turned the node on, and it stops once
        // the node has opened.
        if(!extend && on) {
            if(extendDelay <= 0) { 
                ani.SetBool("open", true);
                extend = true;
            } else {
                extendDelay -= Time.deltaTime;
            }
        }

        if(nodeState == NodeState.phase2) {
            // Nothing in this class disables the collider again, so it stays enabled through phase
            // 3.
            box.enabled = true;
        }

        // flashHit makes the reset to 0 happen once after the timer ends, instead of writing the
        // material every frame.
        if(flashTimer > 0) {
            flashHit = true;
            sr.material.SetFloat("_FlashAmount", 1f);
            flashTimer -= Time.deltaTime;
        } else if(flashHit) {
            flashHit = false;
            sr.material.SetFloat("_FlashAmount", 0f);
        }

        if(nodeState == NodeState.phase1) {
            if(extend) {
                scale = Mathf.Clamp(scale + Time.deltaTime, 0.1f, 0.5f);
            }
        } else if(nodeState == NodeState.phase2) {
            if(extend) {
                scale = Mathf.Clamp(scale + Time.deltaTime, 0.1f, 0.5f);
            }

            // While charged, the node stays open with its sparks on. Otherwise it closes and
            // counts currentCharge down; when that runs out, it plays a deploy sound and charges
            // again.
            if(charged) {
                ani.SetBool("shock", true);
                sAni1.SetBool("on", true);
                sAni2.SetBool("on", true);
                sAni3.SetBool("on", true);
                sAni4.SetBool("on", true);
                ani.SetBool("open", true);
            } else {
                ani.SetBool("shock", false);
                sAni1.SetBool("on", false);
                sAni2.SetBool("on", false);
                sAni3.SetBool("on", false);
                sAni4.SetBool("on", false);
                ani.SetBool("open", false);
                if(currentCharge <= 0) {
                    Game.sound.PlaySound(deploySounds[Random.Range(0, deploySounds.Length)]);
                    charged = true;
                } else {
                    currentCharge -= Time.deltaTime;
                }
            }

            pos = transform.position;
            pos.z = Game.GetGobalDepth(pos, boss.floor);
            this.transform.position = pos;
        } else if(nodeState == NodeState.phase3) {
            ani.SetBool("open", false);
            ani.SetBool("shock", false);
            // Components are ±breakModeSpeed·deltaTime. When CheckCollision reports a hit, the
            // node stays put this frame and the flipped moveDirection applies from the next frame.
            Vector2 deltaMove = Vector2.zero;
            deltaMove.x += moveDirection.x * Time.deltaTime * breakModeSpeed;
            deltaMove.y += moveDirection.y * Time.deltaTime * breakModeSpeed;
            if(!CheckCollision(deltaMove)) {
                pos.x += deltaMove.x;
                pos.y += deltaMove.y;
            }
            pos.z = Game.GetGobalDepth(pos, boss.floor);
            this.transform.position = pos;
        }
    }

    /// <summary>
    /// Wraps spin by at most one turn, then maps it to a quadrant: [0, π/2) gives Up, [π/2, π)
    /// Left, [π, 3π/2) Down, and the rest Right. For example, 7.0 becomes about 0.717, which gives
    /// Up and so a start toward (−1, 1). A negative spin fails the first test and lands on Left.
    /// </summary>
    public void StartBreak(float spin) {
        if(spin > Mathf.PI * 2) {
            spin -= Mathf.PI * 2;
        }
        nodeState = NodeState.phase3;
        if(spin >= 0 && spin < Mathf.PI * 0.5f) {
            direction = Direction.Up;
        } else if(spin < Mathf.PI) {
            direction = Direction.Left;
        } else if(spin < Mathf.PI * 1.5f) {
            direction = Direction.Down;
        } else {
            direction = Direction.Right;
        }
        UpdateMoveDirection();
        Destroy(spark1);
        Destroy(spark2);
        Destroy(spark3);
        Destroy(spark4);
    }

    /// <summary>
    /// Steps the direction clockwise: Up, Right, Down, Left.
    /// </summary>
    private void ChangeDirection() {
        if(direction == Direction.Up) {
            direction = Direction.Right;
        } else if(direction == Direction.Right) {
            direction = Direction.Down;
        } else if(direction == Direction.Down) {
            direction = Direction.Left;
        } else if(direction == Direction.Left) {
            direction = Direction.Up;
        }
    }

    /// <summary>
    /// Each direction stands for a diagonal; Up means up-left and Down means down-right.
    /// </summary>
    private void UpdateMoveDirection() {
        if(direction == Direction.Up) {
            moveDirection = new Vector2(-1, 1);
        } else if(direction == Direction.Right) {
            moveDirection = new Vector2(1, 1);
        } else if(direction == Direction.Down) {
            moveDirection = new Vector2(1, -1);
        } else if(direction == Direction.Left) {
            moveDirection = new Vector2(-1, -1);
        }
    }

    /// <summary>
    /// Tests the position after applying delta. It casts four 0.06-long rays, each centred on one
    /// side of a square 0.06 from the centre. Walls are checked before the player, and the first
    /// side that hits wins. A hit sets the matching component to point away from that side, so it
    /// keeps moving away even if it was already flipped.
    /// </summary>
    private bool CheckCollision(Vector2 delta) {
        RaycastHit2D hit;
        float x = this.transform.position.x + delta.x;
        float y = this.transform.position.y + delta.y;
        hit = Physics2D.Raycast(new Vector2(x - 0.06f, y - 0.03f), Vector2.up, 0.06f, collisionMask);
        if(hit.collider != null) {
            Debug.Log("Left");
            moveDirection.x = 1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        hit = Physics2D.Raycast(new Vector2(x - 0.03f, y + 0.06f), Vector2.right, 0.06f, collisionMask);
        if(hit.collider != null) {
            Debug.Log("Up");
            moveDirection.y = -1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        hit = Physics2D.Raycast(new Vector2(x + 0.06f, y - 0.03f), Vector2.up, 0.06f, collisionMask);
        if(hit.collider != null) {
            Debug.Log("Right");
            moveDirection.x = -1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        hit = Physics2D.Raycast(new Vector2(x - 0.03f, y - 0.06f), Vector2.right, 0.06f, collisionMask);
        if(hit.collider != null) {
            Debug.Log("Down");
            moveDirection.y = 1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        if(delay > 0) {
            delay -= Time.deltaTime;
            return false;
        }

        hit = Physics2D.Raycast(new Vector2(x - 0.06f, y - 0.03f), Vector2.up, 0.06f, playerMask);
        if(hit.collider != null) {
            // A player bounce starts a 0.5 s cooldown so the node doesn't bounce again while still
            // touching the player.
            delay = bounceDelay;
            Debug.Log("Left");
            moveDirection.x = 1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        hit = Physics2D.Raycast(new Vector2(x - 0.03f, y + 0.06f), Vector2.right, 0.06f, playerMask);
        if(hit.collider != null) {
            delay = bounceDelay;
            Debug.Log("Up");
            moveDirection.y = -1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        hit = Physics2D.Raycast(new Vector2(x + 0.06f, y - 0.03f), Vector2.up, 0.06f, playerMask);
        if(hit.collider != null) {
            delay = bounceDelay;
            Debug.Log("Right");
            moveDirection.x = -1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }

        hit = Physics2D.Raycast(new Vector2(x - 0.03f, y - 0.06f), Vector2.right, 0.06f, playerMask);
        if(hit.collider != null) {
            delay = bounceDelay;
            Debug.Log("Down");
            moveDirection.y = 1;
            Game.sound.PlaySound(bounceSound);
            return true;
        }
        return false;
    }

    private void PlayPoofSound() {
        Game.sound.PlayPoofSound();
    }

    /// <summary>
    /// Destroys only the node; its sparks have already been removed by StartBreak.
    /// </summary>
    private void Dead() {
        Destroy(this.gameObject);
    }
}
