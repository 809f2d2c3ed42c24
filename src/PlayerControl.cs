/*
 * Runs the player character: input-driven movement with ray-based wall collision and corner
 * sliding, facing, dagger and spin attacks, item use, shield blocking, a slow ailment, damage with
 * knockback and invincibility, and death. Update does the work that must happen in every game
 * state, while GameStateRun is the per-frame gameplay step: it reads buttons and hands off to
 * HandleItemButton, HandleMove and TryInteract, and it stops early unless Game.gameState is Play.
 * Many public methods are entered from outside this class and act on the same shared state. The
 * position lives in myTransform; each mover changes it, computes a depth into z with
 * Game.GetGobalDepth or Game.GetFloorDepth, copies it to transform.position and snaps to pixels.
 * The facing vector direction is read by collision, attacks, interaction, item spawn offsets and
 * the animator's moveX/moveY floats.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour
{


    /// <summary>
    /// The setter clamps to 0..maxHealth, so setting 12 with maxHealth 8 stores 8 and setting -3
    /// stores 0. The getter returns curHealth as it is, and damage code in this class writes
    /// curHealth directly, so the value can leave that range until the next Update clamps it.
    /// </summary>
    public float Health
    {
        get { return curHealth; }
        set
        {
            curHealth = Mathf.Clamp(value, 0, maxHealth);
        }
    }
    /// <summary>
    /// The setter clamps to 0..maxMagic. Spending and draining in this class subtract from curMagic
    /// directly and skip this clamp; only the regeneration in HandleMove clamps again.
    /// </summary>
    public float Magic
    {
        get { return curMagic; }
        set { curMagic = Mathf.Clamp(value, 0, maxMagic); }
    }

	/// <summary>
	/// Chooses the input reader in HandleMove (MyInput or My8Input). It also chooses how a diagonal
	/// is resolved: in 4-way mode one axis is kept, in 8-way mode both axes are kept and scaled by
	/// 0.707.
	/// </summary>
	public bool use8Way;
    /// <summary>
    /// Extra reach added to daggerLength for the downward stab in PlayerAttack.
    /// </summary>
    public float daggerDownExtention;

    //Special Movement
    public float spinUpOffset;
    /// <summary>
    /// spinUpOffset and spinDownOffset move the spin's ray origin vertically for Up and Down spins
    /// only.
    /// </summary>
    public float spinDownOffset;
    /// <summary>
    /// Counts frames that a direction has been held while standing, and gates the first movement in
    /// HandleMove. It resets to 0 whenever no direction is held.
    /// </summary>
    private int frameDelay;

    /// <summary>
    /// Copied onto every CrossbowBolt spawned by UseItem(4) and CrossbowCharged.
    /// </summary>
    public BoltType boltType;

    //Shield
    public bool hasShield;

    //Ailments
    private StatusAilment ailment;
    /// <summary>
    /// Animator on the second child. Its "status" integer is set to 3 while slowed and to 0 when
    /// the ailment ends or on death.
    /// </summary>
    private Animator statusEffect;
    /// <summary>
    /// Seconds of ailment left. GameStateRun counts it down, and once it is at or below 0 it clears
    /// the ailment and resets slowAmount to 1 on every frame.
    /// </summary>
    private float debuffTimer;

    /// <summary>
    /// Passed to the depth functions and to each spawned item, so items share the player's floor.
    /// </summary>
    public int floor;

    /// <summary>
    /// Health taken by RespawnAtSafeLocation after a fall into water or a pit.
    /// </summary>
    public int fallDamage;
    public float movementSpeed;
    /// <summary>
    /// Base mask for movement collision rays. The collision methods add hiddenMask to it normally,
    /// or capeBlockMask while useCape is set.
    /// </summary>
    public LayerMask collisionMask;
    public LayerMask damageMask;
    public LayerMask hitableMask;
    public LayerMask bossMask;
    public LayerMask switchMask;
    public LayerMask interactMask;
    public LayerMask itemMask;
    public LayerMask pushMask;
    public LayerMask hiddenMask;
	public LayerMask capeBlockMask;
	public LayerMask waterMask;
    public LayerMask platformMask;
    public LayerMask pitMask;

    /// <summary>
    /// The beetle field is non-null while a beetle exists, and during that time GameStateRun drains
    /// magic and skips all other actions.
    /// </summary>
    public GameObject BeetleItem;
    private BeetleControl beetle;
    /// <summary>
    /// bounceRed and bounceBlue hold the two split-shot pieces. A new split shot is allowed only
    /// once both are null again.
    /// </summary>
    public GameObject bounceItem;
    private BounceItem bounceRed;
    private BounceItem bounceBlue;
    public GameObject blockPref;
    /// <summary>
    /// Manifested blocks in spawn order. UseItem(2) drops destroyed entries and despawns the oldest
    /// block when a fourth would be added.
    /// </summary>
    private List<GameObject> blocks;
    public GameObject icePref;
    private IceItem ice;
    public GameObject boltPref;
    /// <summary>
    /// Seconds the item button has been held with the crossbow equipped. It is reset to 0 when that
    /// button is released.
    /// </summary>
    private float itemHold;
    public GameObject ebonPref;
    public GameObject bombPref;
    public GameObject mirrorPref;
    private GameObject mirror;

    private SetRenderQueue renderQueue;
    private SetRenderQueue shieldQueue;

    /// <summary>
    /// Bomb cooldown in seconds, decremented in Update. A bomb can be placed only while it is at or
    /// below 0.
    /// </summary>
    private float bombTimer;

    /// <summary>
    /// knockBackSpeed is multiplied by knockBackDirection, a unit step on one axis set by
    /// TakeDamage, to give the per-second knockback speed.
    /// </summary>
    public float knockBackSpeed;
    private Vector2 knockBackDirection;
    public float invincibleTime;
    /// <summary>
    /// Remaining invincibility in seconds. While it is above 0, damage and shocks are ignored, and
    /// only UpdateDamageTimer lowers it.
    /// </summary>
    private float currentInvincible;
    
    /// <summary>
    /// Reach of each dagger ray.
    /// </summary>
    public float daggerLength = 0.24f;
    /// <summary>
    /// Start halves daggerWidth, so the inspector value is the full spread between the outer side
    /// rays. The default 0.1 becomes an offset of 0.05, giving rays at -0.05, 0 and +0.05 across
    /// the stab.
    /// </summary>
    public float daggerWidth = 0.1f;
    /// <summary>
    /// Added to daggerLength for upward stabs: the defaults give 0.24 + 0.05 = 0.29.
    /// </summary>
    public float daggerUpExtention = 0.05f;


    /// <summary>
    /// Clips picked at random by the Play...Sound helpers near the end of the class.
    /// </summary>
    public AudioClip[] hurtSound;
    public AudioClip[] daggerSound;
    public AudioClip[] idleSound;
    public AudioClip slowInflictSound;
    public AudioClip slowWearSound;
    public AudioClip failBombSound;
    public AudioClip swipeSound;
    public AudioClip spinStartSound;
    public AudioClip spinSound;

    //========

    private Vector3 hitOffset = new Vector3(0, 0.07f, 0);

    /// <summary>
    /// The position used by all gameplay code. Its z holds the computed depth, and it is copied
    /// into transform.position after each move.
    /// </summary>
    private Vector3 myTransform;
    /// <summary>
    /// Facing. It is normally a unit vector on one axis, set by ChangeDirection, HandleMove and the
    /// collision methods when they are called with keepFace false.
    /// </summary>
    private Vector2 direction;
    /// <summary>
    /// The axis that was most recently newly pressed, found by edge detection against axisDown. In
    /// 4-way mode it decides which axis of a diagonal is tried first.
    /// </summary>
    private Vector2 axisPressed = Vector2.zero;
    /// <summary>
    /// Held state per axis (-1, 0 or 1), rebuilt every HandleMove call from the current input.
    /// </summary>
    private Vector2 axisDown = Vector2.zero;
    /// <summary>
    /// Number of frames the player turns in place before moving from a standstill toward a new
    /// direction.
    /// </summary>
    public int TurnFrameDelay = 1;
    /// <summary>
    /// Set by SetNextDirection, and becomes the facing only when ApplyNextDirection is called.
    /// </summary>
    private Direction nextDirection;

    //============
    //Slow Variables
    private float slowAmount = 1;

    //Values
    public float maxHealth = 8;
    /// <summary>
    /// Public and lowered directly by the damage methods. Update clamps it every frame and
    /// GameStateRun treats 0 or less as death.
    /// </summary>
    public float curHealth = 5;

    /// <summary>
    /// Magic regained per second of actual movement without the cape: a value of 4 over 0.5 s of
    /// walking gives +2.
    /// </summary>
    public int magicRegen = 4;
    public float maxMagic = 100;
    public float curMagic = 100;

    /// <summary>
    /// Flat costs are checked or subtracted once per use. mpBeetleRun is instead drained per
    /// second, scaled by Time.deltaTime, for as long as a beetle exists.
    /// </summary>
    public int mpSpin = 25;
    public int mpSwipe = 20;
    public int mpSplitter = 8;
    public int mpIceRod = 15;
    public int mpManifest = 6;
    public int mpBeetle = 5;
    public int mpBeetleRun = 1;
    public int mpMagnet = 5;
    public int mpMagnetRun = 1;
    public int mpEbon = 8;
    public int mpCape = 8;
    public int mpCapeRun = 2;

    /// <summary>
    /// Seconds that must pass between bomb placements.
    /// </summary>
    public float bombCooldown = 1;
    /// <summary>
    /// Damage dealt by each dagger and spin ray hit.
    /// </summary>
    private int attackDamage = 1;

    /// <summary>
    /// The setter ignores the z of the assigned value and replaces it with the depth for the new
    /// x/y on the current floor. It then writes the transform and snaps it.
    /// </summary>
    public Vector3 MyTransform
    {
        get { return myTransform; }
        set
        {
            myTransform = value;
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
            transform.position = myTransform;
            Game.SnapTransformToPixels(gameObject);
        }
    }

    /// <summary>
    /// True once curHealth is 0 or less.
    /// </summary>
    public bool isDead { get { if (curHealth <= 0) return true; else return false; } }
    [HideInInspector]
    public bool useCape;

    //======
    Animator ani;
    /// <summary>
    /// box is turned off by HandleWater and turned back on by every HandleMove call.
    /// </summary>
    BoxCollider2D box;
    /// <summary>
    /// The material's _Color is copied from sr.color each GameStateRun call, which is how the slow
    /// tint reaches the shader.
    /// </summary>
    public SpriteRenderer sr;
    SpriteRenderer srShield;
    /// <summary>
    /// When set, a hit still costs health and starts invincibility, but it plays no damage
    /// animation, flash or knockback.
    /// </summary>
    bool immune;

    /// <summary>
    /// The last position at which neither water nor a pit was detected. It is recorded at the start
    /// of a move, so it is the pre-move position.
    /// </summary>
    Vector2 safeLocation;

    //======
    [HideInInspector]
    public bool LockControl;

    //Damage Flashes
    float flashTimer;

    // Use this for initialization
    void Start()
    {
        // Start runs once, so the halving happens exactly once per instance. See the daggerWidth
        // field.
        daggerWidth /= 2;

        blocks = new List<GameObject>();
        direction = new Vector2(0, -1);
        ani = GetComponent<Animator>();
        box = GetComponent<BoxCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        // Depends on child order: child 0 must carry the shield SpriteRenderer and child 1 the
        // status Animator.
        srShield = transform.GetChild(0).GetComponent<SpriteRenderer>();
        statusEffect = transform.GetChild(1).GetComponent<Animator>();
        // myTransform starts at the scene position. Its z is overwritten by the next mover.
        myTransform = transform.position;

        // Registers this instance as the global player that other code reaches through
        // Game.player. The last instance to start replaces any earlier one.
        Game.player = this;
    }
    void Awake()
    {
    }

    //Off animation manipulation
    public void SetIdle()
    {
        // Clears the animator's move flag, which HandleMove reads as isMoving. The next press from
        // a standstill therefore goes through the turn delay again.
        ani.SetBool("move", false);
    }

	// Update is called once per frame
	void Update () {

        // During a transit the walk animation is forced on, since HandleMove, which normally sets
        // it, does not run.
        if (Game.gameState == GameState.Transit)
        {
            ani.SetBool("move", true);
        }

        // The bomb cooldown runs here rather than in GameStateRun, so it keeps counting in any
        // state while Update runs.
        if (bombTimer > 0)
        {
            bombTimer -= Time.deltaTime;
        }

        // Pause is read in Update, so it works regardless of the gameplay state checks in
        // GameStateRun.
        if (Input.GetButtonDown("Pause"))
        {
            Game.PauseGame();
        }

        // The shield sprite shows whenever the shield is owned, independent of whether it is
        // raised.
        if(hasShield)
        {
            srShield.enabled = true;
        }
        else
        {
            srShield.enabled = false;
        }

        // TakeDamage sets flashTimer to 0.05, so the full white flash lasts for the frames it
        // takes to count that down, then _FlashAmount returns to 0.
        if (flashTimer > 0)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            flashTimer -= Time.deltaTime;
        }
        else
        {
            sr.material.SetFloat("_FlashAmount", 0);
        }

        // Brings curHealth back into 0..maxHealth after direct writes, such as damage that
        // overshoots below 0.
        curHealth = Mathf.Clamp(curHealth, 0, maxHealth);
    }

    /// <summary>
    /// Moves by a raw offset with no collision, water or pit checks. The depth is recomputed for
    /// the new position on the current floor.
    /// </summary>
    public void EventMove(Vector3 delta)
    {
        myTransform += delta;
        myTransform.z = Game.GetGobalDepth(myTransform, floor);
        transform.position = myTransform;

        Game.SnapTransformToPixels(gameObject);
    }

    /// <summary>
    /// Moves one frame of knockback. With knockBackSpeed 1 and a 0.016 s frame the step is 0.016
    /// along the knockback axis. If water or a pit is under the player, it returns before moving,
    /// after those checks have started their animation.
    /// </summary>
    public void KnockBack()
    {
        Vector3 delta = new Vector3(knockBackSpeed * knockBackDirection.x * Time.deltaTime, knockBackSpeed * knockBackDirection.y * Time.deltaTime, 0);

        if (HandleWater() || HandlePit())
            return;

        // TakeDamage sets exactly one axis of knockBackDirection, so only that axis is checked.
        // keepFace true leaves the facing unchanged while being pushed.
        if (delta.x != 0)
        {
            HorizontalCollision(ref delta, true);
        }
        else if(delta.y != 0)
        {
            VerticalCollsion(ref delta, true);
        }

        myTransform.x += delta.x;
        myTransform.y += delta.y;

        // Updates only myTransform.z here; the full position is written to the transform two lines
        // later.
        SetDepth(false);

        transform.position = myTransform;
        Game.SnapTransformToPixels(gameObject);
    }

    /// <summary>
    /// With the cape, z is the flat depth of the floor. Otherwise it depends on the position.
    /// saveTransform writes only the new z into the transform and keeps its current x and y.
    /// </summary>
    public void SetDepth(bool saveTransform)
    {
        if (useCape)
            myTransform.z = Game.GetFloorDepth(floor);
        else
            myTransform.z = Game.GetGobalDepth(myTransform, floor);

        if(saveTransform)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, myTransform.z);
        }
    }

    /// <summary>
    /// An unlisted Direction value leaves direction unchanged, but the animator floats are still
    /// refreshed from it. The vertical block runs after the horizontal one, so y would win if both
    /// axes were set.
    /// </summary>
    public void ChangeDirection(Direction dir)
    {
        if (dir == Direction.Left)
        {
            direction = new Vector2(-1, 0);
        }
        else if (dir == Direction.Right)
        {
            direction = new Vector2(1, 0);
        }
        else if (dir == Direction.Up)
        {
            direction = new Vector2(0, 1);
        }
        else if (dir == Direction.Down)
        {
            direction = new Vector2(0, -1);
        }

        if (direction.x > 0)
        {
            ani.SetFloat("moveX", 1);
            ani.SetFloat("moveY", 0f);
        }
        else if (direction.x < 0)
        {
            ani.SetFloat("moveX", -1);
            ani.SetFloat("moveY", 0f);
        }
        if (direction.y > 0)
        {
            ani.SetFloat("moveY", 1);
            ani.SetFloat("moveX", 0f);
        }
        else if (direction.y < 0)
        {
            ani.SetFloat("moveY", -1);
            ani.SetFloat("moveX", 0f);
        }
    }

    /// <summary>
    /// Runs the spin's hit check right away toward dir and plays the spin sound. The facing itself
    /// changes only when ApplyNextDirection is called later.
    /// </summary>
    public void SetNextDirection(Direction dir)
    {
        nextDirection = dir;
        PlayerSpin(dir);
        Game.sound.PlaySound(spinSound);
    }

    public void ApplyNextDirection()
    {
        ChangeDirection(nextDirection);
    }

    /// <summary>
    /// With collision, the x axis is resolved first. HorizontalCollision returns false when x is
    /// not fully blocked; the move then goes sideways only and y is dropped. If x is zero or fully
    /// blocked, y is tried, and a free y drops x. If both are blocked, both adjusted deltas are
    /// kept. The collision calls also turn the facing toward the tested axis.
    /// </summary>
    public void MovePlayer(Vector3 delta, bool handleCollision)
    {
        if (handleCollision)
        {
            if (delta.x != 0 && !HorizontalCollision(ref delta, false))
            {
                delta.y = 0;
            }
            else if (delta.y != 0 && !VerticalCollsion(ref delta, false))
            {
                delta.x = 0;
            }
        }

        myTransform.x += delta.x;
        myTransform.y += delta.y;
        myTransform.z = Game.GetGobalDepth(myTransform, floor);

        transform.position = myTransform;
        Game.SnapTransformToPixels(gameObject);
    }

    /// <summary>
    /// Clears the ailment visuals, then freezes time with timeScale 0 and hands control to the
    /// game-over menu. Gameplay stops because GameStateRun returns early for any state other than
    /// Play.
    /// </summary>
    void HandleDeath()
    {
        ailment = StatusAilment.None;
        sr.color = Color.white;
        statusEffect.SetInteger("status", 0);

        Game.gameState = GameState.GameOver;
        Game.sound.StopAllLongSounds();
        Time.timeScale = 0;
        ani.SetBool("enable", false);
        Game.roomManager.menu.GameOver();
    }

    /// <summary>
    /// The order matters. The tint and cape reset happen in every state; then death, ailment
    /// expiry, menu, beetle control, items, movement and finally attack buttons. An early return
    /// skips everything after it for this frame.
    /// </summary>
    public void GameStateRun()
    {
        sr.material.SetColor("_Color", sr.color);
        useCape = false;
        if (Game.gameState != GameState.Play)
        {
            return;
        }

        // Death is checked before input, so a lethal hit taken during the previous frame ends the
        // game before the player can act again.
        if (curHealth <= 0)
        {
            HandleDeath();
            return;
        }

        // While the timer is expired this clears the ailment on every frame. The wear-off sound
        // plays only on the first such frame, because the ailment is already None after that.
        if (debuffTimer <= 0)
        {
            if(ailment == StatusAilment.Slow)
            {
                Game.sound.PlaySound(slowWearSound);
            }
            ailment = StatusAilment.None;
            sr.color = Color.white;
            statusEffect.SetInteger("status", 0);
            slowAmount = 1;
        }
        else
        {
            debuffTimer -= Time.deltaTime;
        }

        if (ailment == StatusAilment.Slow)
        {
            sr.color = new Color(1,1,0);
            statusEffect.SetInteger("status", 3);
        }

        // Opening the menu freezes time and returns at once, so no movement or attack input is
        // handled in the same frame.
        if(Input.GetButtonDown("Menu"))
        {
            Debug.Log("Menu Open");
            Game.gameState = GameState.Menu;
            Time.timeScale = 0;
            Game.roomManager.menu.Open();
            return;
        }

        //Shield
        if(Input.GetButtonDown("Shield") && hasShield)
        {
            ani.SetBool("shield", true);
        }

        //Beetle Check
        if (beetle != null)
        {
            if (curMagic > 0)
            {
                curMagic -= mpBeetleRun * Time.deltaTime;
                return;
            }
            else
            {
                RecallBeetle();
            }
        }

        // Unity destroys the object at the end of the frame, so right after RecallBeetle the
        // reference still compares non-null and this returns. Normal control resumes on the next
        // frame.
        if (beetle != null)
            return;

        // Both equipment slots are handled every frame, and each can start its own item action.
        HandleItemButton(Inventory.item1, "Item");
        HandleItemButton(Inventory.item2, "Item2");

        HandleMove();

        // These are else-if branches, so at most one of attack, swipe or spin starts per frame,
        // with attack taking priority. Attack first tries to interact with something in front, and
        // swings only if nothing was interacted with.
        if (Input.GetButtonDown("Attack"))
        {
            if(!TryInteract())
                ani.SetTrigger("attack");
        }
        else if (Input.GetButtonDown("Swipe") && curMagic >= mpSwipe)
        {
            curMagic -= mpSwipe;
            Game.sound.PlaySound(swipeSound);
            PlayDaggerSound();
            ani.SetTrigger("swipe");
        }
        else if(Input.GetButtonDown("Right") && curMagic >= mpSpin)
        {
            Game.sound.PlaySound(spinStartSound);
            ani.SetBool("spin", true);
        }

        
    }

    /// <summary>
    /// Casts one 0.16-long ray from the player's center in the facing direction against
    /// interactMask. Any collider hit counts as an interaction and returns true, even with neither
    /// tag, so the attack is suppressed. The only false results come from no hit, a zero facing, or
    /// a chest whose OpenChest returns false, which lets the swing happen instead. Event objects
    /// receive the side the player faces them from.
    /// </summary>
    bool TryInteract()
    {
        RaycastHit2D ray;

        if (direction.x < 0)
        {
            ray = Physics2D.Raycast(new Vector2(myTransform.x, myTransform.y), -Vector2.right, 0.16f, interactMask);
            if(ray.collider != null)
            {
                if(ray.collider.gameObject.tag == "Chest")
                {
                    SE_Chest chest = ray.collider.GetComponent<SE_Chest>();
                    if (chest != null)
                    {
                        if(!chest.OpenChest())
                        {
                            return false;
                        }
                    }
                }
                else if(ray.collider.gameObject.tag == "Event")
                {
                    EventScene e = ray.collider.GetComponent<EventScene>();
                    if(e != null)
                    {
                        e.Interact(Direction.Left);
                    }
                }

                return true;
            }
        }
        else if(direction.x > 0)
        {
            ray = Physics2D.Raycast(new Vector2(myTransform.x, myTransform.y), Vector2.right, 0.16f, interactMask);
            if (ray.collider != null)
            {
                if (ray.collider.gameObject.tag == "Chest")
                {
                    SE_Chest chest = ray.collider.GetComponent<SE_Chest>();
                    if (chest != null)
                    {
                        if (!chest.OpenChest())
                        {
                            return false;
                        }
                    }
                }
                else if (ray.collider.gameObject.tag == "Event")
                {
                    EventScene e = ray.collider.GetComponent<EventScene>();
                    if (e != null)
                    {
                        e.Interact(Direction.Right);
                    }
                }

                return true;
            }
        }
        else if(direction.y < 0)
        {
            ray = Physics2D.Raycast(new Vector2(myTransform.x, myTransform.y), -Vector2.up, 0.16f, interactMask);
            if (ray.collider != null)
            {
                if (ray.collider.gameObject.tag == "Chest")
                {
                    SE_Chest chest = ray.collider.GetComponent<SE_Chest>();
                    if (chest != null)
                    {
                        if (!chest.OpenChest())
                        {
                            return false;
                        }
                    }
                }
                else if (ray.collider.gameObject.tag == "Event")
                {
                    EventScene e = ray.collider.GetComponent<EventScene>();
                    if (e != null)
                    {
                        e.Interact(Direction.Down);
                    }
                }

                return true;
            }
        }
        else if(direction.y > 0)
        {
            ray = Physics2D.Raycast(new Vector2(myTransform.x, myTransform.y), Vector2.up, 0.16f, interactMask);
            if (ray.collider != null)
            {
                if (ray.collider.gameObject.tag == "Chest")
                {
                    SE_Chest chest = ray.collider.GetComponent<SE_Chest>();
                    if (chest != null)
                    {
                        if (!chest.OpenChest())
                        {
                            return false;
                        }
                    }
                }
                else if (ray.collider.gameObject.tag == "Event")
                {
                    EventScene e = ray.collider.GetComponent<EventScene>();
                    if (e != null)
                    {
                        e.Interact(Direction.Up);
                    }
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads one equipment slot against its button. Block and Crossbow only start the item
    /// animation and set itemType to 2 or 4, the same numbers UseItem uses for those items. A bomb
    /// is placed directly here. The button-up reset runs before the button-down check, so a press
    /// and release within one frame still leaves itemHold at 0.
    /// </summary>
    void HandleItemButton(Equipment equip, string button)
    {
        if(Input.GetButton(button))
        {
            if(equip == Equipment.Crossbow)
            {
                itemHold += Time.deltaTime;
            }
        }

        if(Input.GetButtonUp(button))
        {
            itemHold = 0;
        }

        if (Input.GetButtonDown(button))
        {
            // Only the block checks magic before animating; its cost is taken in UseItem(2) once
            // placement succeeds.
            if (equip == Equipment.Block)
            {
                if (curMagic >= mpManifest)
                {
                    ani.SetInteger("itemType", 2);
                    ani.SetTrigger("useItem");
                }
            }
            if (equip == Equipment.Crossbow)
            {
                if(Inventory.boltCount > 0)
                {
                    ani.SetInteger("itemType", 4);
                    ani.SetTrigger("useItem");
                }
            }
            if (equip == Equipment.Bomb)
            {
                // A bomb needs stock and an expired cooldown. It goes one tile ahead in the facing
                // direction.
                if (Inventory.bombCount > 0 && bombTimer <= 0)
                {
                    Vector3 spawnLoc = Vector3.zero;
                    if (direction.x > 0)
                    {
                        spawnLoc = myTransform + new Vector3(Game.tileWidth, 0f, 0f);
                    }
                    else if (direction.x < 0)
                    {
                        spawnLoc = myTransform + new Vector3(-Game.tileWidth, 0f, 0f);
                    }
                    else if (direction.y > 0)
                    {
                        spawnLoc = myTransform + new Vector3(0f, Game.tileWidth, 0f);
                    }
                    else if (direction.y < 0)
                    {
                        spawnLoc = myTransform + new Vector3(0f, -Game.tileWidth, 0f);
                    }

                    // A blocked spot plays the fail sound and returns before the cooldown or stock
                    // is touched, so the player can retry at once.
                    if (!Game.IsLocationFree(spawnLoc, collisionMask, false, 0.08f, 0.08f))
                    {
                        Game.sound.PlaySound(failBombSound);
                        return;
                    }

                    bombTimer = bombCooldown;
                    Inventory.bombCount--;
                    GameObject bomb = Instantiate(bombPref);
                    bomb.transform.position = spawnLoc;
                    bomb.GetComponent<BombItem>().floor = floor;
                }
            }
        }
    }

    //==============

    public void InflictSlow(float duration, float amount)
    {
        if (debuffTimer <= 0)
        {
            Game.sound.PlaySound(slowInflictSound);
        }

        ailment = StatusAilment.Slow;
        slowAmount = amount;
        debuffTimer = duration;
    }

    /// <summary>
    /// Only takes effect when there is no current ailment. Slow gets fixed values of 0.75 speed for
    /// 10 seconds; any other status is ignored.
    /// </summary>
    public void InflictStatus(StatusAilment status)
    {
        if (ailment == StatusAilment.None)
        {
            if (status == StatusAilment.Slow)
            {
                slowAmount = .75f;
                debuffTimer = 10;
                ailment = StatusAilment.Slow;
            }
        }
    }

    /// <summary>
    /// Destroying the beetle is what returns control: GameStateRun skips normal actions only while
    /// the reference is non-null.
    /// </summary>
    public void RecallBeetle()
    {
        if (beetle != null)
        {
            Destroy(beetle.gameObject);
        }
    }

    /// <summary>
    /// The index selects the item: 0 beetle, 1 split shot, 2 block, 3 ice, 4 bolt, 5 magnet, 6 ebon
    /// shot. Each spawn point is one Game.tileWidth ahead of the player along the facing direction.
    /// </summary>
    public void UseItem(int index)
    {
        //Beetle
        if (index == 0)
        {
            // Only one beetle at a time. It is placed one tile ahead and given the facing
            // direction, and the player's walk animation is stopped.
            if (beetle == null)
            {
                curMagic -= mpBeetle;
                beetle = Instantiate(BeetleItem).GetComponent<BeetleControl>();
                ani.SetBool("move", false);
                if (direction.x > 0)
                {
                    beetle.Init(floor, myTransform + new Vector3(Game.tileWidth, 0f, 0f), direction);
                }
                else if (direction.x < 0)
                {
                    beetle.Init(floor, myTransform + new Vector3(-Game.tileWidth, 0f, 0f), direction);
                }
                else if (direction.y < 0)
                {
                    beetle.Init(floor, myTransform + new Vector3(0f, -Game.tileWidth, 0f), direction);
                }
                else if (direction.y > 0)
                {
                    beetle.Init(floor, myTransform + new Vector3(0f, Game.tileWidth, 0f), direction);
                }
            }
        }
        //Split Shot
        else if (index == 1)
        {
            // Both pieces start on the tile ahead. Red continues in the facing direction; blue
            // turns clockwise from it (Right to Down, Left to Up, Down to Left, Up to Right).
            // Magic is charged only if Game.IsLocationHighFree accepts the spot.
            if (bounceBlue == null && bounceRed == null)
            {
                Vector3 spawnPos = transform.position;
                if (direction.x > 0)
                {
                    spawnPos += new Vector3(Game.tileWidth, 0f, 0f);
                    if (Game.IsLocationHighFree(spawnPos))
                    {
                        curMagic -= mpSplitter;
                        bounceBlue = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed.Init(spawnPos, Direction.Right, true, floor);
                        bounceBlue.Init(spawnPos, Direction.Down, false, floor);
                    }
                }
                else if (direction.x < 0)
                {
                    spawnPos += new Vector3(-Game.tileWidth, 0f, 0f);
                    if (Game.IsLocationHighFree(spawnPos))
                    {
                        curMagic -= mpSplitter;
                        bounceBlue = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed.Init(spawnPos, Direction.Left, true, floor);
                        bounceBlue.Init(spawnPos, Direction.Up, false, floor);
                    }
                }
                else if (direction.y < 0)
                {
                    spawnPos += new Vector3(0f, -Game.tileWidth, 0f);
                    if (Game.IsLocationHighFree(spawnPos))
                    {
                        curMagic -= mpSplitter;
                        bounceBlue = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed.Init(spawnPos, Direction.Down, true, floor);
                        bounceBlue.Init(spawnPos, Direction.Left, false, floor);
                    }
                }
                else if (direction.y > 0)
                {
                    spawnPos += new Vector3(0f, Game.tileWidth, 0f);
                    if (Game.IsLocationHighFree(spawnPos))
                    {
                        curMagic -= mpSplitter;
                        bounceBlue = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed = Instantiate(bounceItem).GetComponent<BounceItem>();
                        bounceRed.Init(spawnPos, Direction.Up, true, floor);
                        bounceBlue.Init(spawnPos, Direction.Right, false, floor);
                    }
                }
            }
        }
        //Manifest
        else if (index == 2)
        {
            // Drops entries whose blocks were destroyed elsewhere. The i-- keeps the index on the
            // element that shifted into the removed slot.
            for (int i = 0; i < blocks.Count;i++)
            {
                if(blocks[i] == null)
                {
                    blocks.RemoveAt(i);
                    i--;
                }
            }

            GameObject block = Instantiate(blockPref);
            Vector3 spawnLoc = myTransform;

            // The spot one tile ahead is rounded to the nearest multiple of 0.08 on both axes:
            // 0.45 / 0.08 = 5.625, which rounds to 6, giving 0.48. The player is then pushed back
            // so their edge stays 0.14 from the block's center: facing right at x 0.37 with a
            // block at 0.48 moves them to 0.34. Only myTransform changes here; the transform
            // follows when a later move writes it.
            if (direction.x > 0)
            {
                spawnLoc.x += Game.tileWidth;
                spawnLoc.x = Mathf.Round(spawnLoc.x / 0.08f) * 0.08f;
                spawnLoc.y = Mathf.Round(spawnLoc.y / 0.08f) * 0.08f;
                if (myTransform.x > spawnLoc.x - 0.14f)
                {
                    myTransform.x = spawnLoc.x - 0.14f;
                }
            }
            else if (direction.x < 0)
            {
                spawnLoc.x -= Game.tileWidth;
                spawnLoc.x = Mathf.Round(spawnLoc.x / 0.08f) * 0.08f;
                spawnLoc.y = Mathf.Round(spawnLoc.y / 0.08f) * 0.08f;
                if (myTransform.x < spawnLoc.x + 0.14f)
                {
                    myTransform.x = spawnLoc.x + 0.14f;
                }
            }
            else if (direction.y < 0)
            {
                spawnLoc.y -= Game.tileWidth;
                spawnLoc.x = Mathf.Round(spawnLoc.x / 0.08f) * 0.08f;
                spawnLoc.y = Mathf.Round(spawnLoc.y / 0.08f) * 0.08f;
                if (myTransform.y < spawnLoc.y + 0.14f)
                {
                    myTransform.y = spawnLoc.y + 0.14f;
                }
            }
            else if (direction.y > 0)
            {
                spawnLoc.y += Game.tileWidth;
                spawnLoc.x = Mathf.Round(spawnLoc.x / 0.08f) * 0.08f;
                spawnLoc.y = Mathf.Round(spawnLoc.y / 0.08f) * 0.08f;
                if (myTransform.y > spawnLoc.y - 0.14f)
                {
                    myTransform.y = spawnLoc.y - 0.14f;
                }
            }

            block.transform.position = spawnLoc;
            // The block object exists before TryInit runs. Only a successful TryInit adds it to
            // the list and charges magic. With three blocks already tracked, the oldest is
            // despawned first, so at most three stay in the list.
            if (block.GetComponent<BlockItem>().TryInit(floor))
            {
                if (blocks.Count == 3)
                {
                    blocks[0].gameObject.GetComponent<BlockItem>().Despawn();
                    blocks.RemoveAt(0);
                }
                blocks.Add(block);
                curMagic -= mpManifest;
            }
        }
        //Ice
        else if(index == 3)
        {
            // Ice is charged and spawned without any free-space check. The direction is passed to
            // Init and assigned again afterwards.
            curMagic -= mpIceRod;
            ice = Instantiate(icePref).GetComponent<IceItem>();
            if (direction.x > 0)
            {
                ice.Init(myTransform + new Vector3(Game.tileWidth, 0f, 0f), direction, floor);
            }
            else if (direction.x < 0)
            {
                ice.Init(myTransform + new Vector3(-Game.tileWidth, 0f, 0f), direction, floor);
            }
            else if (direction.y < 0)
            {
                ice.Init(myTransform + new Vector3(0f, -Game.tileWidth, 0f), direction, floor);
            }
            else if (direction.y > 0)
            {
                ice.Init(myTransform + new Vector3(0f, Game.tileWidth, 0f), direction, floor);
            }
            ice.Direction = direction;
        }
        //Bolt
        else if(index == 4)
        {
            // Returns without effect when no bolts remain. Horizontal shots are raised by 0.03 and
            // vertical ones are not.
            if (Inventory.boltCount <= 0)
                return;

            Inventory.boltCount--;

            CrossbowBolt bolt = Instantiate(boltPref).GetComponent<CrossbowBolt>();
            bolt.Direction = direction;
            bolt.boltType = this.boltType;
            bolt.Init();
            bolt.floor = floor;
            if (direction.x > 0)
            {
                bolt.transform.position = myTransform + new Vector3(Game.tileWidth, 0.03f, 0f);
            }
            else if (direction.x < 0)
            {
                bolt.transform.position = myTransform + new Vector3(-Game.tileWidth, 0.03f, 0f);
            }
            else if (direction.y < 0)
            {
                bolt.transform.position = myTransform + new Vector3(0f, -Game.tileWidth, 0f);
            }
            else if (direction.y > 0)
            {
                bolt.transform.position = myTransform + new Vector3(0f, Game.tileWidth, 0f);
            }
        }
        //Magnet
        else if(index == 5)
        {
            // Ray queries here and in the attack methods use a depth window of z ± 1 around the
            // player, so colliders outside that band are ignored.
            float z_smallest = myTransform.z - 1;
            float z_biggest = myTransform.z + 1;

            // Three parallel probes 0.04 apart sweep the area ahead. Each enemy found is pulled
            // toward a point 0.12 beyond the probe start. A switch hit returns from the whole
            // method at once, skipping the remaining probes.
            if(direction.x == 1)
            {
                float x = myTransform.x + 0.09f;
                for (int i = -1; i < 2; i++)
                {
                    float y = myTransform.y + 0.02f + 0.04f * i;
                    RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.right, 0.12f, hitableMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            EnemyControl en = hits[j].collider.gameObject.GetComponent<EnemyControl>();
                            en.ChakramHit(new Vector2(1, 0), new Vector2(x + .12f, myTransform.y));
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.right, 0.12f, switchMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if(hits[j].collider != null)
                        {
                            return;
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.right, 0.12f, itemMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.right, 0.12f, pushMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                }
            }
            else if(direction.x == -1)
            {
                float x = myTransform.x - 0.09f;
                for (int i = -1; i < 2; i++)
                {
                    float y = myTransform.y + 0.02f + 0.04f * i;
                    RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.right, 0.12f, hitableMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            EnemyControl en = hits[j].collider.gameObject.GetComponent<EnemyControl>();
                            en.ChakramHit(new Vector2(-1, 0), new Vector2(x - .12f, myTransform.y));
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.right, 0.12f, switchMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            return;
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.right, 0.12f, itemMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.right, 0.12f, pushMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                }
            }
            else if(direction.y == 1)
            {
                float y = myTransform.y + 0.15f;
                for (int i = -1; i < 2; i++)
                {
                    float x = myTransform.x + 0.04f * i;
                    RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.up, 0.12f, hitableMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            EnemyControl en = hits[j].collider.gameObject.GetComponent<EnemyControl>();
                            en.ChakramHit(new Vector2(0, 1), new Vector2(myTransform.x, y + .12f));
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.up, 0.12f, switchMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            return;
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.up, 0.12f, itemMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), Vector2.up, 0.12f, pushMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                }
            }
            else if(direction.y == -1)
            {
                // Downward probes start 0.06 below the center. Their enemy and switch rays reach
                // 0.16; the other probe directions use 0.12.
                float y = myTransform.y - 0.06f;
                for (int i = -1; i < 2; i++)
                {
                    float x = myTransform.x + 0.04f * i;
                    RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.up, 0.16f, hitableMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            EnemyControl en = hits[j].collider.gameObject.GetComponent<EnemyControl>();
                            en.ChakramHit(new Vector2(0, -1), new Vector2(myTransform.x, y - .12f));
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.up, 0.16f, switchMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                            return;
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.up, 0.12f, itemMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                    hits = Physics2D.RaycastAll(new Vector2(x, y), -Vector2.up, 0.12f, pushMask, z_smallest, z_biggest);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider != null)
                        {
                        }
                    }
                }
            }
        }
        //Ebony
        else if(index == 6)
        {
            // Unlike the crossbow bolt, this projectile has no ammo count and costs mpEbon each
            // time.
            PlayerProjectile bolt = Instantiate(ebonPref).GetComponent<PlayerProjectile>();
            curMagic -= mpEbon;
            bolt.Direction = direction;
            bolt.floor = floor;
            if (direction.x > 0)
            {
                bolt.transform.position = myTransform + new Vector3(Game.tileWidth, 0.03f, 0f);
            }
            else if (direction.x < 0)
            {
                bolt.transform.position = myTransform + new Vector3(-Game.tileWidth, 0.03f, 0f);
            }
            else if (direction.y < 0)
            {
                bolt.transform.position = myTransform + new Vector3(0f, -Game.tileWidth, 0f);
            }
            else if (direction.y > 0)
            {
                bolt.transform.position = myTransform + new Vector3(0f, Game.tileWidth, 0f);
            }
        }
    }

    /// <summary>
    /// With fewer than 3 bolts this falls back to a single shot, and UseItem(4) then returns on its
    /// own if the count is 0. Otherwise it spends 3 bolts on a center, left and right bolt. All
    /// three start at the center's spawn point, and the side bolts get their animator flags before
    /// Init and their spread calls after positioning.
    /// </summary>
    public void CrossbowCharged()
    {
        if(Inventory.boltCount < 3)
        {
            UseItem(4);
            return;
        }
        Inventory.boltCount -= 3;
        CrossbowBolt center = Instantiate(boltPref).GetComponent<CrossbowBolt>();
        CrossbowBolt left = Instantiate(boltPref).GetComponent<CrossbowBolt>();
        CrossbowBolt right = Instantiate(boltPref).GetComponent<CrossbowBolt>();

        center.Direction = direction;
        left.Direction = direction;
        right.Direction = direction;

        center.boltType = this.boltType;
        left.boltType = this.boltType;
        right.boltType = this.boltType;

        center.floor = floor;
        left.floor = floor;
        right.floor = floor;

        Animator leftAni = left.GetComponent<Animator>();
        leftAni.SetBool("left", true);
        Animator rightAni = right.GetComponent<Animator>();
        rightAni.SetBool("right", true);

        center.Init();
        left.Init();
        right.Init();

        if (direction.x > 0)
        {
            center.transform.position = myTransform + new Vector3(Game.tileWidth, 0.03f, 0f);
        }
        else if (direction.x < 0)
        {
            center.transform.position = myTransform + new Vector3(-Game.tileWidth, 0.03f, 0f);
        }
        else if (direction.y < 0)
        {
            center.transform.position = myTransform + new Vector3(0f, -Game.tileWidth, 0f);
        }
        else if (direction.y > 0)
        {
            center.transform.position = myTransform + new Vector3(0f, Game.tileWidth, 0f);
        }

        left.transform.position = center.transform.position;
        right.transform.position = center.transform.position;

        left.LeftShot();
        right.RightShot();
    }

    public void HandleShield()
    {
        // The shield state calls this every frame; letting go of "Shield" lowers the shield.
        if (!Input.GetButton("Shield"))
            ani.SetBool("shield", false);

        // A single 0.14-long ray runs across the front of the player, perpendicular to the facing.
        // Facing right it goes from (x + 0.08, y - 0.07) up to y + 0.07. Only the first damage
        // collider on that ray is checked, and it is destroyed unless it is marked ignoreShield.
        float z_smallest = myTransform.z - 1;
        float z_biggest = myTransform.z + 1;

        if (direction.x > 0)
        {
            RaycastHit2D ray = Physics2D.Raycast(new Vector2(myTransform.x + .08f, myTransform.y - 0.07f), Vector2.up, 0.14f, damageMask, z_smallest, z_biggest);
            if (ray.collider != null)
            {
                DamagePlayer damage = ray.collider.gameObject.GetComponent<DamagePlayer>();
                if (!damage.ignoreShield)
                {
                    Game.sound.PlayArmorHit();
                    damage.DestroyProjectile();
                }
            }
        }
        else if (direction.x < 0)
        {
            RaycastHit2D ray = Physics2D.Raycast(new Vector2(myTransform.x - .08f, myTransform.y - 0.07f), Vector2.up, 0.14f, damageMask, z_smallest, z_biggest);
            if (ray.collider != null)
            {
                DamagePlayer damage = ray.collider.gameObject.GetComponent<DamagePlayer>();
                if (!damage.ignoreShield)
                {
                    Game.sound.PlayArmorHit();
                    damage.DestroyProjectile();
                }
            }
        }
        else if (direction.y > 0)
        {
            RaycastHit2D ray = Physics2D.Raycast(new Vector2(myTransform.x - 0.07f, myTransform.y + .12f), Vector2.right, 0.14f, damageMask, z_smallest, z_biggest);
            if (ray.collider != null)
            {
                DamagePlayer damage = ray.collider.gameObject.GetComponent<DamagePlayer>();
                if (!damage.ignoreShield)
                {
                    Game.sound.PlayArmorHit();
                    damage.DestroyProjectile();
                }
            }
        }
        else if (direction.y < 0)
        {
            RaycastHit2D ray = Physics2D.Raycast(new Vector2(myTransform.x - 0.07f, myTransform.y - .12f), Vector2.right, 0.14f, damageMask, z_smallest, z_biggest);
            if (ray.collider != null)
            {
                DamagePlayer damage = ray.collider.gameObject.GetComponent<DamagePlayer>();
                if (!damage.ignoreShield)
                {
                    Game.sound.PlayArmorHit();
                    damage.DestroyProjectile();
                }
            }
        }
    }

    /// <summary>
    /// Full-speed movement, equal to HandleMove(1).
    /// </summary>
    public void HandleMove()
    {
        HandleMove(1);
    }

    /// <summary>
    /// Builds a per-frame delta from input, applies the turn delay, resolves collisions, then
    /// writes the position, facing animation and move flag. isMoving is read before anything
    /// changes, so it reflects the move flag set on the previous frame.
    /// </summary>
    public void HandleMove(float speedPercent)
    {
        speedPercent = Mathf.Clamp(speedPercent, 0, 1);

        bool isMoving = ani.GetBool("move");
        Vector3 delta = Vector3.zero;

		if (!use8Way)
		{

			// Left wins over right and up wins over down when both are held. axisPressed changes
			// only when an axis enters a new state, so it keeps the most recently pressed axis.
			if (MyInput.GetLeft())
			{
				delta.x -= movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.x > -1)
				{
					axisPressed = Vector2.left;
				}
				axisDown.x = -1;
			}
			else if (MyInput.GetRight())
			{
				delta.x += movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.x < 1)
				{
					axisPressed = Vector2.right;
				}
				axisDown.x = 1;
			}
			else
			{
				axisDown.x = 0;
			}

			if (MyInput.GetUp())
			{
				delta.y += movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.y < 1)
				{
					axisPressed = Vector2.up;
				}
				axisDown.y = 1;
			}
			else if (MyInput.GetDown())
			{
				delta.y -= movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.y > -1)
				{
					axisPressed = Vector2.down;
				}
				axisDown.y = -1;
			}
			else
			{
				axisDown.y = 0;
			}
		}
		else
		{
			if (My8Input.GetLeft())
			{
				delta.x -= movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.x > -1)
				{
					axisPressed = Vector2.left;
				}
				axisDown.x = -1;
			}
			else if (My8Input.GetRight())
			{
				delta.x += movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.x < 1)
				{
					axisPressed = Vector2.right;
				}
				axisDown.x = 1;
			}
			else
			{
				axisDown.x = 0;
			}

			if (My8Input.GetUp())
			{
				delta.y += movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.y < 1)
				{
					axisPressed = Vector2.up;
				}
				axisDown.y = 1;
			}
			else if (My8Input.GetDown())
			{
				delta.y -= movementSpeed * slowAmount * Time.deltaTime;
				if (axisDown.y > -1)
				{
					axisPressed = Vector2.down;
				}
				axisDown.y = -1;
			}
			else
			{
				axisDown.y = 0;
			}
		}

        // From a standstill, holding the facing direction sets frameDelay to TurnFrameDelay and
        // moves at once. Holding any other direction turns first, preferring x over y, then
        // returns each frame until frameDelay reaches TurnFrameDelay. With TurnFrameDelay 1 and
        // facing down, pressing left turns left in frame 1 and moves in frame 2. A held diagonal
        // never equals direction, so it always turns first.
        if(!isMoving && axisDown != Vector2.zero)
        {
            if (frameDelay == 0)
            {
                if (axisDown == direction)
                {
                    frameDelay = TurnFrameDelay;
                }
                else
                {
                    if (axisDown.x < 0)
                    {
                        direction = Vector2.left;
                    }
                    else if (axisDown.x > 0)
                    {
                        direction = Vector2.right;
                    }
                    else if (axisDown.y < 0)
                    {
                        direction = Vector2.down;
                    }
                    else if (axisDown.y > 0)
                    {
                        direction = Vector2.up;
                    }
                }
            }


            if (frameDelay < TurnFrameDelay)
            {
                frameDelay++;
                return;
            }
        }

        if (axisDown == Vector2.zero)
        {
            frameDelay = 0;
        }

        // Scaled after the input checks, so speedPercent changes distance only and not turning.
        delta *= speedPercent;



		if (!use8Way)
		{
			// A single axis goes through its collision method, which also turns the facing toward
			// it.
			if (delta.x != 0 && delta.y == 0)
			{
				HorizontalCollision(ref delta, false);
			}
			else if (delta.y != 0 && delta.x == 0)
			{
				VerticalCollsion(ref delta, false);
			}
			else if (delta.x != 0 && delta.y != 0)
			{
				// For a diagonal, the axis pressed most recently is tried first. If that axis is
				// not fully blocked, the other axis is dropped, so holding right and then pressing
				// up moves up. If it is blocked, the other axis is tried, and if that one is free
				// the first is dropped. With no recorded press, no movement happens.
				Vector2 temp = direction;

				if (axisPressed.y != 0)
				{
					if (!VerticalCollsion(ref delta, false))
					{
						delta.x = 0;
					}
					else if (!HorizontalCollision(ref delta, false))
					{
						delta.y = 0;
					}
				}
				else if (axisPressed.x != 0)
				{
					if (!HorizontalCollision(ref delta, false))
					{
						delta.y = 0;
					}
					else if (!VerticalCollsion(ref delta, false))
					{
						delta.x = 0;
					}
				}
				else
				{
					direction = temp;
					delta.x = 0;
					delta.y = 0;
				}
			}
		}
		else
		{
			if (delta.x != 0 && delta.y == 0)
			{
				HorizontalCollision(ref delta, false);
			}
			else if (delta.y != 0 && delta.x == 0)
			{
				VerticalCollsion(ref delta, false);
			}
			else if (delta.x != 0 && delta.y != 0)
			{
				// 0.707 is about 1/√2, so a diagonal step covers the same distance as a straight
				// one. keepFace true stops diagonals from changing the facing.
				delta *= .707f;
				HorizontalCollision(ref delta, true);
				VerticalCollsion(ref delta, true);
			}
		}


        // Magic regenerates only on frames with real movement, so pushing against a wall that
        // zeroes the delta earns nothing.
        if (delta != Vector3.zero)
        {
            if(!useCape)
                curMagic = Mathf.Clamp(curMagic + magicRegen * Time.deltaTime, 0, maxMagic);
        }

        // Both checks have side effects: they trigger the water or pit animation, and water also
        // disables the collider. The pit check runs only if no water is found.
        if (!HandleWater() && !HandlePit())
        {
            safeLocation = myTransform;
        }

        // Turns back on any collider a previous water check disabled.
        box.enabled = true;

        myTransform.x += delta.x;
        myTransform.y += delta.y;

        if (useCape)
        {
            myTransform.z = Game.GetFloorDepth(floor);
        }
        else
        {
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
        }

        // RoomBounds may adjust the position or the collider. If the game state is no longer
        // Play afterwards, the transform is not written and the facing animation is not updated.
        Game.roomManager.RoomBounds(ref myTransform, ref box);

        if (Game.gameState != GameState.Play)
            return;

        transform.position = myTransform;
        Game.SnapTransformToPixels(gameObject);


        // The animator faces the final direction, which the collision calls may have changed this
        // frame.
        if (direction.x > 0)
        {
            ani.SetFloat("moveX", 1);
            ani.SetFloat("moveY", 0f);
        }
        else if (direction.x < 0)
        {
            ani.SetFloat("moveX", -1);
            ani.SetFloat("moveY", 0f);
        }
        if (direction.y > 0)
        {
            ani.SetFloat("moveY", 1);
            ani.SetFloat("moveX", 0f);
        }
        else if (direction.y < 0)
        {
            ani.SetFloat("moveY", -1);
            ani.SetFloat("moveX", 0f);
        }


        // The move flag follows the final delta, so a fully blocked player shows idle. This is the
        // flag isMoving reads on the next frame.
        if (delta.x != 0 || delta.y != 0)
        {
            ani.SetBool("move", true);
        }
        else
        {
            ani.SetBool("move", false);
        }
    }

    /// <summary>
    /// Two 0.02-long horizontal rays at 0.01 above and below the center test a small square at the
    /// player's center against waterMask. The upper ray is cast only if the lower one finds
    /// nothing.
    /// </summary>
    bool HandleWater()
    {
        if (Physics2D.Raycast(myTransform + new Vector3(-0.01f, -0.01f, 0), Vector2.right, 0.02f, waterMask).collider != null)
        {
            //Splash
            ani.SetTrigger("water");

            sr.enabled = true;
            box.enabled = false;
            return true;
        }
        else if (Physics2D.Raycast(myTransform + new Vector3(-0.01f, 0.01f, 0), Vector2.right, 0.02f, waterMask).collider != null)
        {
            //Splash
            ani.SetTrigger("water");

            sr.enabled = true;
            box.enabled = false;
            return true;
        }

        return false;
    }

    bool HandlePit()
    {
        // A zero-length ray works as a point test at the player's center against pitMask.
        if (Physics2D.Raycast(myTransform, Vector2.right, 0.0f, pitMask).collider != null)
        {
            ani.SetTrigger("pit");
            sr.enabled = true;
            return true;
        }

        return false;
    }

    public void RespawnAtSafeLocation()
    {
        // Starts invincibility so the respawn cannot be hit at once. Health is lowered directly;
        // Update clamps it and GameStateRun handles death.
        currentInvincible = invincibleTime;
        curHealth -= fallDamage;
        // safeLocation is a Vector2, so z becomes 0 until the next mover recomputes the depth.
        myTransform = safeLocation;
        transform.position = myTransform;
        Game.SnapTransformToPixels(gameObject);
    }

    //=============

    public void PlayerSpin(Direction dir)
    {
        // Sweeps a fan of rays 9 degrees apart from 0.07 above the center, each daggerLength long.
        // Right covers -90 to 81 degrees, Left 90 to 261, Down 0 to -171 (sine negated), each with
        // 20 rays, and Up covers 0 to 180 with 21 rays. Every enemy on a ray takes damage, so one
        // crossed by several rays is hit once per ray. Boss, switch and item rays act only on the
        // first collider.
        float z_smallest = myTransform.z - 1;
        float z_biggest = myTransform.z + 1;

        RaycastHit2D[] rays;
        RaycastHit2D ray;
        float x = myTransform.x;
        float y = myTransform.y + 0.07f;
        if(dir == Direction.Right)
        {
            for (int i = 0; i < 20; i++)
            {
                float angle = (-90 + i * 9) * Mathf.Deg2Rad;
                Vector2 rayDir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                rays = Physics2D.RaycastAll(new Vector2(x, y), rayDir, daggerLength, hitableMask, z_smallest, z_biggest);
                // Debug.DrawRay only draws in the editor's scene view, here for 2 seconds.
                Debug.DrawRay(new Vector3(x,y,0), rayDir*daggerLength, Color.red, 2);
                for (int j = 0; j < rays.Length; j++)
                {
                    EnemyControl en = rays[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(Vector2.right, attackDamage, rays[j].point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, switchMask, z_smallest, z_biggest);
                if(ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, itemMask, z_smallest, z_biggest);
                if(ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
        else if(dir == Direction.Left)
        {
            for (int i = 0; i < 20; i++)
            {
                float angle = (90 + i * 9) * Mathf.Deg2Rad;
                Vector2 rayDir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                rays = Physics2D.RaycastAll(new Vector2(x, y), rayDir, daggerLength, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), rayDir * daggerLength, Color.red, 2);
                for (int j = 0; j < rays.Length; j++)
                {
                    EnemyControl en = rays[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(Vector2.left, attackDamage, rays[j].point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, switchMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, itemMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
        else if(dir == Direction.Up)
        {
            y += spinUpOffset;
            for (int i = 0; i <= 20; i++)
            {
                float angle = Mathf.Deg2Rad * i * 9;
                Vector2 rayDir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                rays = Physics2D.RaycastAll(new Vector2(x, y), rayDir, daggerLength, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), rayDir * daggerLength, Color.red, 2);
                for (int j = 0; j < rays.Length; j++)
                {
                    EnemyControl en = rays[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(Vector2.up, attackDamage, rays[j].point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, switchMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, itemMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
        else if(dir == Direction.Down)
        {
            y += spinDownOffset;
            for (int i = 0; i < 20; i++)
            {
                float angle = i * 9 * Mathf.Deg2Rad;
                Vector2 rayDir = new Vector2(Mathf.Cos(angle), -Mathf.Sin(angle));
                rays = Physics2D.RaycastAll(new Vector2(x, y), rayDir, daggerLength, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), rayDir * daggerLength, Color.red, 2);
                for (int j = 0; j < rays.Length; j++)
                {
                    EnemyControl en = rays[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(Vector2.down, attackDamage, rays[j].point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, switchMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), rayDir, daggerLength, itemMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
    }

	public void PlayerAttack()
    {
        // Each branch fires three parallel rays daggerWidth apart. With the halved default of
        // 0.05, horizontal stabs cast at 0.02, 0.07 and 0.12 above the center. A branch runs only
        // when direction has an exact unit value on that axis, so a zero facing attacks nothing.
        float z_smallest = myTransform.z - 1;
        float z_biggest = myTransform.z + 1;

        if (direction.x == 1)
        {
            float x = myTransform.x;
            for (int i = -1; i < 2; i++)
            {
                float y = myTransform.y + 0.07f + daggerWidth * i;
                RaycastHit2D[] daggers = Physics2D.RaycastAll(new Vector2(x, y), Vector2.right, daggerLength, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), new Vector3(daggerLength, 0, 0), Color.red, 2, false);
                for (int j = 0; j < daggers.Length; j++)
                {
                    EnemyControl en = daggers[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(new Vector2(1, 0), attackDamage, daggers[j].point);
                }

                RaycastHit2D ray = Physics2D.Raycast(new Vector2(x, y), Vector2.right, daggerLength, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), Vector2.right, daggerLength, switchMask, z_smallest, z_biggest);
                if(ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), Vector2.right, daggerLength, itemMask, z_smallest, z_biggest);
                if(ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if(item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
        else if (direction.x == -1)
        {
            float x = myTransform.x;
            for (int i = -1; i < 2; i++)
            {
                float y = myTransform.y + 0.07f + daggerWidth * i;
                RaycastHit2D[] daggers = Physics2D.RaycastAll(new Vector2(x, y), Vector2.left, daggerLength, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), new Vector3(-daggerLength, 0, 0), Color.red, 2, false);
                for (int j = 0; j < daggers.Length; j++)
                {
                    EnemyControl en = daggers[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(new Vector2(-1, 0), attackDamage, daggers[j].point);
                }

                RaycastHit2D ray = Physics2D.Raycast(new Vector2(x, y), -Vector2.right, daggerLength, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), -Vector2.right, daggerLength, switchMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), -Vector2.right, daggerLength, itemMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
        else if (direction.y == 1)
        {
            // Upward stabs reach daggerLength + daggerUpExtention; the three rays are spread on x
            // around the center.
            float range = daggerLength + daggerUpExtention;
            float y = myTransform.y + 0.07f;
            for (int i = -1; i < 2; i++)
            {
                float x = myTransform.x + daggerWidth * i;
                RaycastHit2D[] daggers = Physics2D.RaycastAll(new Vector2(x, y), Vector2.up, range, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), new Vector3(0, range, 0), Color.red, 2, false);
                for (int j = 0; j < daggers.Length; j++)
                {
                    EnemyControl en = daggers[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(new Vector2(0, 1), attackDamage, daggers[j].point);
                }

                RaycastHit2D ray = Physics2D.Raycast(new Vector2(x, y), Vector2.up, range, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), Vector2.up, range, switchMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), Vector2.up, range, itemMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }
        }
        else if (direction.y == -1)
        {
            // The downward stab uses daggerDownExtention in the same way, with no default set in
            // this class.
            float range = daggerLength + daggerDownExtention;
            float y = myTransform.y + 0.07f;
            for (int i = -1; i < 2; i++)
            {
                float x = myTransform.x + daggerWidth * i;
                RaycastHit2D[] daggers = Physics2D.RaycastAll(new Vector2(x, y), Vector2.down, range, hitableMask, z_smallest, z_biggest);
                Debug.DrawRay(new Vector3(x, y, 0), new Vector3(0, -range, 0), Color.red, 2, false);
                for (int j = 0; j < daggers.Length; j++)
                {
                    EnemyControl en = daggers[j].collider.gameObject.GetComponent<EnemyControl>();
                    en.TakeDamage(new Vector2(0, -1), attackDamage, daggers[j].point);
                }

                RaycastHit2D ray = Physics2D.Raycast(new Vector2(x, y), -Vector2.up, range, bossMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    BossControl boss = ray.collider.gameObject.GetComponent<BossControl>();
                    boss.TakeHit(attackDamage, ray.point);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), -Vector2.up, range, switchMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Switch sw = ray.collider.gameObject.GetComponent<SE_Switch>();
                    sw.HitSwitch(SwitchEvent.Damage);
                }

                ray = Physics2D.Raycast(new Vector2(x, y), -Vector2.up, range, itemMask, z_smallest, z_biggest);
                if (ray.collider != null)
                {
                    SE_Item item = ray.collider.gameObject.GetComponent<SE_Item>();
                    if (item != null)
                    {
                        item.CollectItem();
                    }
                }
            }

        }
        
    }

    //===========

    public void TakeDamage(Vector2 point, DamagePlayer damage)
    {
        // The Shock tag triggers the shock reaction before the cape check, so a shock plays even
        // when the cape blocks the damage. The projectile is destroyed whenever damage is passed
        // on, even if invincibility makes the hit itself do nothing.
        if(damage != null)
        {
            if (damage.enabled)
            {
                if (damage.gameObject.tag == "Shock")
                {
                    ShockPlayer();
                }

                if (useCape && !damage.hurtCape)
                {
                    return;
                }

                TakeDamage(point, damage.damage);
                damage.DestroyProjectile();
            }
        }
    }

    public void ShockPlayer()
    {
        // Ignored while invincible or outside Play.
        if (currentInvincible > 0 || Game.gameState != GameState.Play)
            return;

        Game.sound.PlayerLightningShock();
        ani.SetTrigger("shock");
    }

    public void ShockAttackPlayer()
    {
        // Unlike ShockPlayer, this does not check the game state.
        if (currentInvincible > 0 )
            return;

        Game.sound.PlayerLightningShock();
        ani.SetTrigger("shockAttack");
    }

    

    /// <summary>
    /// Health loss and invincibility happen even when immune; immune only skips the animation,
    /// flash and knockback. The knockback points away from the hit along the axis with the larger
    /// gap. With the player at (0, 0) and a hit at (0.1, 0.05), 0.1 &gt; 0.05 and the hit is to the
    /// right, so knockBackDirection becomes (-1, 0). Equal gaps go vertical.
    /// </summary>
    public void TakeDamage(Vector2 point, float damage)
    {
        if (currentInvincible <= 0)
        {
            if (Game.gameState != GameState.Play)
                return;

            curHealth -= damage;
            currentInvincible = invincibleTime;

            if (immune)
            {
                return;
            }

            if (useCape)
            {
                ani.SetTrigger("damagedCape");
            }
            else
            {
                ani.SetTrigger("damaged");
            }

            knockBackDirection = Vector2.zero;

            flashTimer = 0.05f;
            if (Mathf.Abs(myTransform.x - point.x) > Mathf.Abs(myTransform.y - point.y))
            {
                if (myTransform.x < point.x)
                {
                    knockBackDirection.x = -1;
                }
                else
                {
                    knockBackDirection.x = 1;
                }
            }
            else
            {
                if (myTransform.y < point.y)
                {
                    knockBackDirection.y = -1;
                }
                else
                {
                    knockBackDirection.y = 1;
                }
            }
        }
    }

    void PlayIdleSound()
    {
        // Random.Range with integer bounds excludes the upper bound, so every index stays inside
        // the array.
        Game.sound.PlayPlayerSound(idleSound[Random.Range(0, idleSound.Length)]);
    }

    void PlayDamagedSound()
    {
        Game.sound.PlayPlayerSound(hurtSound[Random.Range(0, hurtSound.Length)]);
    }

    void PlayDaggerSound()
    {
        Game.sound.PlayPlayerSound(daggerSound[Random.Range(0, daggerSound.Length)]);
    }

    bool VerticalCollsion(ref Vector3 delta, bool keepFace)
    {
		// The mask adds hidden blockers normally or cape blockers while caped, so walls that only
		// stop one of the two modes work.
		LayerMask mask = collisionMask;
		if (!useCape)
			mask += hiddenMask;
		else
			mask += capeBlockMask;

        // Limits one frame's vertical step to 0.03 down or 0.032 up before probing. direct is the
        // sign of the step and becomes the facing when keepFace is false.
        delta.y = Mathf.Clamp(delta.y, -.03f, .032f);
        float newX = myTransform.x;
        float newY = myTransform.y + delta.y;
        float z_smallest = myTransform.z - 1;
        float z_biggest = myTransform.z + 1;
        int direct = 0;
        if (delta.y > 0)
        {
            direct = 1;
        }
        else if (delta.y < 0)
        {
            direct = -1;
        }

        if (!keepFace)
        {
            direction.y = direct;
            direction.x = 0;
        }

        // A center ray of 0.07 from the proposed position finds a wall straight ahead. The delta
        // is then cut so the player stops 0.07 short of the hit. Moving up from y 1.00 with a
        // delta of 0.02, a hit at 1.08 gives 1.08 - 1.00 - 0.07 = 0.01. The method returns true,
        // meaning this axis is fully blocked.
        RaycastHit2D centerHit = Physics2D.Raycast(new Vector2(newX, newY), Vector2.up * direct, .07f, mask, z_smallest, z_biggest);
        if (centerHit.collider != null)
        {
            delta.y = centerHit.point.y - myTransform.y - direct * .07f;
            return true;
        }

        // Corner rays at ±0.065 from the center. When both hit, the gap is closed on the left
        // contact and the axis counts as blocked.
        RaycastHit2D leftHit = Physics2D.Raycast(new Vector2(newX - .065f, newY), Vector2.up * direct, .07f, mask, z_smallest, z_biggest);
        RaycastHit2D rightHit = Physics2D.Raycast(new Vector2(newX + .065f, newY), Vector2.up * direct, .07f, mask, z_smallest, z_biggest);
        if (leftHit.collider != null && rightHit.collider != null)
        {
            delta.y = leftHit.point.y - myTransform.y - direct * .07f;
            return true;
        }

        // These sideways rays at the leading edge measure the opening ahead. The corner nudge
        // below runs only while canNudge stays true, that is, unless both rays hit and their
        // difference is at most 0.14.
        RaycastHit2D leftRay = Physics2D.Raycast(new Vector2(newX, newY + direct * .07f), Vector2.left, .07f, mask, z_smallest, z_biggest);
        RaycastHit2D rightRay = Physics2D.Raycast(new Vector2(newX, newY + direct * .07f), Vector2.right, .07f, mask, z_smallest, z_biggest);
        bool canNudge = true;
        if (leftRay.collider != null && rightRay.collider != null)
        {
            float difference = leftRay.point.x - rightRay.point.x;
            if (difference <= .14f)
            {
                canNudge = false;
            }
            else
            {
                canNudge = true;
            }
        }
        // Only one corner is caught: the step is cut to that contact, and if the sideways checks
        // find room, the player slides 0.01 toward the free side, left corner to +x. The slide
        // writes myTransform directly. False is returned so callers keep trying this axis instead
        // of switching axes.
        if (leftHit.collider != null)
        {
            delta.y = leftHit.point.y - myTransform.y - direct * .07f;
            if (canNudge)
            {
                RaycastHit2D middleCheckLeft = Physics2D.Raycast(new Vector2(newX, newY + .02f), Vector2.right, .08f, mask, z_smallest, z_biggest);
                RaycastHit2D middleCheckRight = Physics2D.Raycast(new Vector2(newX, newY - .02f), Vector2.right, .08f, mask, z_smallest, z_biggest);
                if (middleCheckLeft.collider == null && middleCheckRight.collider == null)
                {
                    myTransform.x += .01f;
                }
            }

            return false;
        }
        else if (rightHit.collider != null)
        {
            delta.y = rightHit.point.y - myTransform.y - direct * .07f;
            if (canNudge)
            {
                RaycastHit2D middleCheckLeft = Physics2D.Raycast(new Vector2(newX, newY + .02f), Vector2.left, .08f, mask, z_smallest, z_biggest);
                RaycastHit2D middleCheckRight = Physics2D.Raycast(new Vector2(newX, newY - .02f), Vector2.left, .08f, mask, z_smallest, z_biggest);
                if (middleCheckLeft.collider == null && middleCheckRight.collider == null)
                {
                    myTransform.x -= .01f;
                }
            }

            return false;
        }

        return false;

    }

    bool HorizontalCollision(ref Vector3 delta, bool keepFace)
    {
		LayerMask mask = collisionMask;
		if (!useCape)
			mask += hiddenMask;
		else
			mask += capeBlockMask;

        // Horizontal steps are limited to ±0.03 per frame. direct sets the horizontal facing when
        // keepFace is false.
        delta.x = Mathf.Clamp(delta.x, -.03f, .03f);
        float newX = myTransform.x + delta.x;
        float newY = myTransform.y;
        float z_smallest = myTransform.z-1;
        float z_biggest = myTransform.z+1;
        int direct = 0;
        if (delta.x > 0)
        {
            direct = 1;
        }
        else if (delta.x < 0)
        {
            direct = -1;
        }

        if (!keepFace)
        {
            direction.x = direct;
            direction.y = 0;
        }

        // Same contact rule as the vertical check: stop 0.07 short of a hit found straight ahead,
        // and report the axis as blocked.
        RaycastHit2D centerHit = Physics2D.Raycast(new Vector2(newX, newY), Vector2.right * direct, .07f, mask,z_smallest, z_biggest);
        if (centerHit.collider != null)
        {
            delta.x = centerHit.point.x - myTransform.x - direct * .07f;
            return true;
        }

        RaycastHit2D upperHit = Physics2D.Raycast(new Vector2(newX, newY + .065f), Vector2.right * direct, .07f, mask, z_smallest, z_biggest);
        RaycastHit2D lowerHit = Physics2D.Raycast(new Vector2(newX, newY - .065f), Vector2.right * direct, .07f, mask, z_smallest, z_biggest);
        // Unlike the vertical version, with both corners blocked this places myTransform.x against
        // the upper contact directly and zeroes the step.
        if (upperHit.collider != null && lowerHit.collider != null)
        {
            myTransform.x = upperHit.point.x - direct * .07f;
            delta.x = 0;
            return true;
        }

        RaycastHit2D upRay = Physics2D.Raycast(new Vector2(newX + direct * .07f, newY), Vector2.up, .07f, mask, z_smallest, z_biggest);
        RaycastHit2D downRay = Physics2D.Raycast(new Vector2(newX + direct * .07f, newY), Vector2.down, .07f, mask, z_smallest, z_biggest);
        bool canNudge = true;
        if (upRay.collider != null && downRay.collider != null)
        {
            float difference = downRay.point.y - upRay.point.y;
            if (difference <= .14f)
            {
                canNudge = false;
            }
            else
            {
                canNudge = true;
            }
        }

        // Upper corner caught: the player slides 0.01 down if the space below is clear. Lower
        // corner caught: the player slides 0.01 up. This lets the player round the corner into an
        // opening.
        if (upperHit.collider != null)
        {
            delta.x = upperHit.point.x - myTransform.x - direct * .07f;
            if (canNudge)
            {
                RaycastHit2D middleCheckLeft = Physics2D.Raycast(new Vector2(newX + .02f, newY), Vector2.down, .08f, mask, z_smallest, z_biggest);
                RaycastHit2D middleCheckRight = Physics2D.Raycast(new Vector2(newX - .02f, newY), Vector2.down, .08f, mask, z_smallest, z_biggest);
                if (middleCheckLeft.collider == null && middleCheckRight.collider == null)
                {
                    myTransform.y -= .01f;
                }
            }

            return false;
        }
        else if (lowerHit.collider != null)
        {
            delta.x = lowerHit.point.x - myTransform.x - direct * .07f;
            if (canNudge)
            {
                RaycastHit2D middleCheckLeft = Physics2D.Raycast(new Vector2(newX + .02f, newY), Vector2.up, .08f, mask, z_smallest, z_biggest);
                RaycastHit2D middleCheckRight = Physics2D.Raycast(new Vector2(newX - .02f, newY), Vector2.up, .08f, mask, z_smallest, z_biggest);
                if (middleCheckLeft.collider == null && middleCheckRight.collider == null)
                {
                    myTransform.y += .01f;
                }
            }

            return false;
        }

        return false;

        
    }

    public void EnemyCollision()
    {
        // Five upward rays of 0.13 from 0.065 below the center, at x offsets -0.07 to +0.07 in
        // steps of 0.035, test the body against damageMask. Only the first one to hit applies
        // damage, and the DamagePlayer overload handles a missing component.
        float y = myTransform.y - .065f;
        float z_smallest = myTransform.z-1;
        float z_biggest = myTransform.z+1;

        for (int i = 0; i < 5; i++)
        {
            float x = myTransform.x - .07f + i * .035f;
            RaycastHit2D ray = Physics2D.Raycast(new Vector2(x, y), Vector2.up, 0.13f, damageMask, z_smallest, z_biggest);
            if (ray.collider != null)
            {
                //Enemy
                DamagePlayer damage = ray.collider.gameObject.GetComponent<DamagePlayer>();
                TakeDamage(ray.point, damage);
                return;
            }
        }
    }

    public bool IsDamaged()
    {
        // True while invincibility remains, which is the window that TakeDamage and the shock
        // methods ignore.
        if (currentInvincible > 0)
            return true;

        return false;
    }

    public void UpdateDamageTimer()
    {
        // The only place invincibility counts down. If nothing calls this each frame, the player
        // stays invincible after a hit or respawn.
        currentInvincible -= Time.deltaTime;
    }
}
