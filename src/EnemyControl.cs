/*
 * Runs one enemy each frame. Update checks the game state, runs the hit flash and invincibility
 * blink, and counts down stun, freeze, slow and poison. It then checks water and pits and handles
 * death, and finally either plays out a knockback slide or hands control to the EnemyBehavior
 * component through behavior.Run. Behaviours call back into the public helpers: the Choose and Try
 * methods only set dir by probing neighbouring tiles with Game.IsLocationFree, while Move turns
 * dir into motion checked by raycasts and assigns depth. Movers share the myTransform field: each
 * reloads it from transform.position, edits it and writes it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyControl : MonoBehaviour
{
    [HideInInspector] public EnemyType enemyType;
    /// <summary>
    /// Working copy of the position, shared by the movers, the collision checks, the depth code and
    /// the tile probes. HandleWater, HandlePit and the direction pickers read it without reloading,
    /// so they see the position the last mover stored.
    /// </summary>
    private Vector3 myTransform;
    /// <summary>
    /// Travel and facing direction. The direction pickers store unit axis steps, diagonals of ±1 on
    /// each axis, or zero for standing still.
    /// </summary>
    private Vector2 dir = Vector2.down;
    /// <summary>
    /// Distance from tile alignment on each axis, filled by CheckCenter. A non-zero component on
    /// the axis of travel sends Move down the MoveHalf path.
    /// </summary>
    private Vector2 offCenter = Vector2.zero;
    private BoxCollider2D box;
    private Animator ani;
    private SpriteRenderer sr;
    private EnemyBehavior behavior;
    public DropType dropType;

    /// <summary>
    /// Reduced by TakeDamage and by poison. Update starts the death sequence on the first frame it
    /// is at or below zero.
    /// </summary>
    public float health;
    public bool canSlow;
    public bool canPoison;
    public bool canFreeze;
    public bool isFlying;
    public float moveSpeed;
    public GameObject shadowPref;
    private GameObject shadow;
    /// <summary>
    /// Front armour blocks hits from the facing side, and Shock armour turns melee hits back on the
    /// player; both cases are handled in TakeDamage.
    /// </summary>
    public ArmorType armorType;
    /// <summary>
    /// Layers treated as the player by FlyDepth and CheckSight.
    /// </summary>
    public LayerMask playerMask;
    /// <summary>
    /// Layers that block movement rays and the free-tile checks of every direction picker.
    /// </summary>
    public LayerMask collisionMask;
    public LayerMask waterMask;
    public LayerMask pitMask;
    /// <summary>
    /// Effect id passed to CreateEffect for an ordinary, unfrozen hit.
    /// </summary>
    public int HitEffect;
    /// <summary>
    /// Floor index passed to every depth lookup; SetDepth also stores it here.
    /// </summary>
    public int floor = 1;
    /// <summary>
    /// When canKnock is false, a hit stuns the enemy only if this is true. It also gates the
    /// invincibility blink.
    /// </summary>
    public bool canStop = true;
    public bool canKnock = true;
    /// <summary>
    /// Knockback slides at this speed until knockBackDistance is covered: 0.32 / 2 = 0.16 time
    /// units for a normal hit, and 0.96 / 2 = 0.48 after a chakram hit.
    /// </summary>
    private float knockBackSpeed = 2f;
    /// <summary>
    /// TakeDamage resets this to 0.32 on every hit that gets past its guards, and ChakramHit sets
    /// it to 0.96. A normal hit after a chakram hit therefore returns to the short slide.
    /// </summary>
    private float knockBackDistance = 0.32f;
    /// <summary>
    /// Copied into currentInvicible on each damaging hit. Further TakeDamage and ChakramHit calls
    /// are ignored while that counter is positive.
    /// </summary>
    private float invincibleTime = 0.5f;
    private float flashAmount = 0.2f;
    /// <summary>
    /// Animator on the second child. Its integer parameter "status" is set to 0 for no effect, 1
    /// for frozen on the ground, 2 for frozen while flying, 3 for slow and 4 for poison.
    /// </summary>
    private Animator statusEffect;

    private DamagePlayer damagePlayer;

    /// <summary>
    /// Set from the hit direction. Only one axis is used: x when it is non-zero, otherwise y.
    /// </summary>
    private Vector2 knockBackDirection;
    /// <summary>
    /// Distance slid so far in the current knockback. It is reset to zero when a slide starts and
    /// when it ends.
    /// </summary>
    private float currentKnockBackDistance;
    private bool knockedBack;
    /// <summary>
    /// Time gathered since the last blink toggle; it resets after passing 0.05.
    /// </summary>
    private float blinkTime;
    private float currentInvicible;
    public BoxCollider2D box2D { get { return box; } } 
    public Animator animator { get { return ani; } }

    public SpriteRenderer render { get { return sr; } }

    public Vector2 direction { get { return dir; } set { dir = value; } }

    public AudioClip[] hurtSound;
    public AudioClip[] attackSound;
    public AudioClip[] idleSound;
    public AudioClip[] deathSound;

    /// <summary>
    /// Slot of this enemy in roomManager.enemyDeadList for the current room. It is written only
    /// when trapSpawn is false.
    /// </summary>
    [HideInInspector] public int index;
    [HideInInspector] public bool trapSpawn;

    /// <summary>
    /// When true, ChooseDirection and Choose8Direction call CheckCenter before picking a direction.
    /// </summary>
    [HideInInspector] public bool centerAlign = true;
    private bool dead;
    /// <summary>
    /// Set together with dead when the enemy lands in water or a pit. It keeps the death branch's
    /// behaviour and water or pit checks from running again.
    /// </summary>
    private bool fall;
    /// <summary>
    /// Set to 0.05 by TakeDamage. While positive, the material shows the full white flash and the
    /// blink is suppressed.
    /// </summary>
    private float flashTimer;
    private bool flashHit;
    private bool flashOn;
    /// <summary>
    /// While true, HandleStatus pauses the animator and Move does nothing.
    /// </summary>
    private bool stunned;

    //Status Effect
    private float poisonTimer;
    private float frozenTimer;
    private float slowTimer;
    private bool isPoison;
    private bool isFrozen;
    private bool isSlow;
    /// <summary>
    /// Multiplier applied to animator speed and move speed while slowed; for example, 0.5 halves
    /// both.
    /// </summary>
    private float slowAmount;
    private float poisonDamage;
    private float poisonTick;
    private float stunTime;

    /// <summary>
    /// Child 0 must carry the hit BoxCollider2D and DamagePlayer, and child 1 the status Animator.
    /// behavior.Init receives this component only after those references are cached. The shadow is
    /// parented to the enemy so it follows in x and y, and FlyDepth later rewrites only its z.
    /// </summary>
    private void Start()
    {
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        ani = GetComponent<Animator>();
        damagePlayer = transform.GetChild(0).GetComponent<DamagePlayer>();
        statusEffect = transform.GetChild(1).GetComponent<Animator>();
        behavior = GetComponent<EnemyBehavior>();
        behavior.Init(this);
        if (isFlying && shadowPref != null)
        {
            shadow = Instantiate<GameObject>(shadowPref);
            shadow.transform.position = transform.position;
            shadow.transform.parent = transform;
        }
        SetDepth(floor);
    }

    /// <summary>
    /// Stores the floor, then sets z: flying enemies take it from FlyDepth, and grounded ones from
    /// Game.GetGobalDepth using the position and floor.
    /// </summary>
    public void SetDepth(int Floor)
    {
        floor = Floor;
        myTransform = transform.position;
        if (isFlying)
        {
            FlyDepth();
        }
        else
        {
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
        }
        transform.position = myTransform;
    }

    /// <summary>
    /// Puts the enemy at the ceiling depth of its current floor, leaving x and y unchanged.
    /// </summary>
    public void SetCeilDepth()
    {
        myTransform = transform.position;
        myTransform.z = Game.GetCeilingDepth(floor);
        transform.position = myTransform;
    }

    /// <summary>
    /// The order matters. The flash and status timers run before the frozen early return, so a
    /// freeze can wear off. Death, water and pit checks come before the choice between knockback
    /// and behaviour.
    /// </summary>
    private void Update()
    {
        // Copies the status tint into the material every frame, including while the game is not in
        // the Play state.
        sr.material.SetColor("_Color", sr.color);
        // Any state other than Play freezes all timers, movement and behaviour for this enemy.
        if (Game.gameState != GameState.Play)
        {
            return;
        }
        HandleBlinkAndInvicible();
        HandleStatus();
        // While frozen, death, knockback and behaviour all wait. An enemy at zero health starts
        // dying only after thawing or being hit.
        if (isFrozen)
        {
            return;
        }
        // A dead enemy still finishes a knockback already under way, but nothing else runs.
        if (!knockedBack && dead)
        {
            return;
        }
        // Only grounded enemies that are not sliding can drown or fall.
        if (!knockedBack && !isFlying && !fall)
        {
            HandleWater();
            HandlePit();
        }
        // Runs once, guarded by dead. Both colliders are switched off and the animator is set back
        // to full speed, so the death animation plays even after a stun or slow. The room's dead
        // list is updated unless the enemy came from a trap.
        if (health <= 0 && !dead)
        {
            ani.speed = 1;
            stunned = false;
            box.enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            if (!trapSpawn)
            {
                Game.roomManager.enemyDeadList[Game.roomManager.currentRoom][index] = true;
            }
            ani.SetTrigger("death");
            dead = true;
        }
        // Knockback takes the place of behaviour for the frame, so behaviours never run mid-slide.
        if (knockedBack)
        {
            HandleKnockBack();
        }
        else if (!dead && !fall)
        {
            behavior.Run();
        }
    }

    /// <summary>
    /// Tint and status animation follow a fixed priority: frozen, then poison, then slow. After
    /// that, a stun returns early, so while stunned no timer counts down and poison does no damage.
    /// </summary>
    private void HandleStatus()
    {
        if (isFrozen)
        {
            sr.color = Color.cyan;
            if (isFlying)
            {
                statusEffect.SetInteger("status", 2);
            }
            else
            {
                statusEffect.SetInteger("status", 1);
            }
        }
        else if (isPoison)
        {
            sr.color = new Color(0.4f, 1, 0.5f);
            statusEffect.SetInteger("status", 4);
        }
        else if (isSlow)
        {
            statusEffect.SetInteger("status", 3);
            sr.color = Color.yellow;
        }
        else
        {
            sr.color = Color.white;
            statusEffect.SetInteger("status", 0);
        }

        if (stunned)
        {
            // The stun pauses the animator; when stunTime drops to zero or below, both are
            // restored.
            ani.speed = 0;
            stunTime -= Time.deltaTime;
            if (stunTime <= 0)
            {
                stunned = false;
                ani.speed = 1;
            }
            return;
        }
        if (isFrozen)
        {
            // The freeze ends on the first frame after frozenTimer reaches zero or below. The
            // return skips the slow and poison handling until then.
            ani.speed = 0;
            if (frozenTimer > 0)
            {
                frozenTimer -= Time.deltaTime;
            }
            else
            {
                isFrozen = false;
            }
            return;
        }
        if (isSlow)
        {
            ani.speed = slowAmount;
        }
        else
        {
            ani.speed = 1;
        }

        if (isPoison)
        {
            // Poison drains poisonDPS per second. Both bounds are at most the current health, so
            // this never heals, and poison alone stops at minPoisonHealth.
            health = Mathf.Clamp(health - Game.roomManager.poisonDPS * Time.deltaTime, Mathf.Min(Game.roomManager.minPoisonHealth, health), health);
        }
        // Slow ends on the frame after slowTimer runs out. Until then ani.speed stays at
        // slowAmount.
        if (isSlow)
        {
            if (slowTimer > 0)
            {
                slowTimer -= Time.deltaTime;
            }
            else
            {
                isSlow = false;
            }
        }
        if (isPoison)
        {
            if (poisonTimer > 0)
            {
                poisonTimer -= Time.deltaTime;
            }
            else
            {
                isPoison = false;
            }
        }
    }

    /// <summary>
    /// Handles the short white hit flash, re-applies the status tint, and blinks the sprite while
    /// the enemy is invincible. When the enemy is frozen it returns right after the tint, so
    /// invincibility does not count down and damagePlayer stays disabled until the freeze ends.
    /// </summary>
    private void HandleBlinkAndInvicible()
    {
        sr.material.SetColor("_Color", sr.color);
        // flashHit remembers that the flash was on, so _FlashAmount is cleared once, on the first
        // frame after flashTimer runs out.
        if (flashTimer > 0)
        {
            flashHit = true;
            sr.material.SetFloat("_FlashAmount", 1f);
            flashTimer -= Time.deltaTime;
        }
        else if(flashHit)
        {
            flashHit = false;
            sr.material.SetFloat("_FlashAmount", 0f);
        }
        if (isFrozen)
        {
            sr.color = Color.cyan;
            return;
        }
        else if (isPoison)
        {
            sr.color = new Color(0.4f, 1, 0.5f);
        }
        else if (isSlow)
        {
            sr.color = Color.yellow;
        }
        else
        {
            sr.color = Color.white;
        }
        // damagePlayer is re-enabled only in the last branch, once invincibility has run out, so
        // the enemy cannot hurt the player before then, knockback included.
        if (currentInvicible > 0 && !knockedBack && !dead)
        {
            currentInvicible -= Time.deltaTime;
            blinkTime += Time.deltaTime;
            // Toggles the blink each time more than 0.05 has passed. 'On' applies a dark red tint
            // with flashAmount, and 'off' clears the flash. The blink is skipped during the white
            // hit flash or when canStop is false.
            if (blinkTime > 0.05f && !flashHit && canStop)
            {
                if (flashOn)
                {
                    flashOn = false;
                    sr.material.SetFloat("_FlashAmount", 0f);
                }
                else
                {
                    flashOn = true;
                    sr.color = new Color(0.64f, 0.19f, 0.24f);
                    sr.material.color = sr.color;
                    sr.material.SetFloat("_FlashAmount", flashAmount);
                }
                blinkTime = 0;
            }
        }
        else if (currentInvicible <= 0)
        {
            if (!flashHit)
            {
                sr.material.SetFloat("_FlashAmount", 0f);
            }
            damagePlayer.enabled = true;
        }
    }

    /// <summary>
    /// Slides the enemy along knockBackDirection with the animator paused. Facing is left unchanged
    /// because the collision calls pass facing as false. The slide ends on a wall hit, when the
    /// full distance is covered, or at once for a zero direction.
    /// </summary>
    private void HandleKnockBack()
    {
        ani.speed = 0;
        bool hit = false;
        myTransform = transform.position;
        float delta = knockBackSpeed * Game.DeltaTime();

        // The last step is trimmed so the slide never overshoots. For example, with 0.30 of 0.32
        // covered and a step of 0.04, delta becomes 0.02.
        if (currentKnockBackDistance + delta > knockBackDistance)
        {
            delta = knockBackDistance - currentKnockBackDistance;
        }
        currentKnockBackDistance += delta;

        if(knockBackDirection.x != 0)
        {
            hit = HorizontalCollision(ref delta, Mathf.Sign(knockBackDirection.x), false);
        } 
        else if(knockBackDirection.y != 0)
        {
            hit = VerticalCollision(ref delta, Mathf.Sign(knockBackDirection.y), false);
        }
        else
        {
            knockedBack = false;
        }

        transform.position = myTransform;

        if (hit)
        {
            // After a wall hit, dir is cleared when the knockback shares its axis of travel. For
            // example, dir (0,-1) pushed by (0,1) stops, while dir (1,0) pushed by (0,1) keeps
            // going. A diagonal dir is never cleared here.
            if ((dir.x == 0 && knockBackDirection.x == 0) || (dir.y == 0 && knockBackDirection.y == 0))
            {
                dir = Vector2.zero;
            }
        }
        if (hit || currentKnockBackDistance >= knockBackDistance)
        {
            currentKnockBackDistance = 0;
            knockedBack = false;
            ani.speed = 1;
        }
    }

    /// <summary>
    /// Measures how far the position sits from tile alignment on each axis, after shifting x by
    /// -0.08 and y by +0.08. Abs is needed because C# % keeps the sign of a negative position.
    /// Remainders at or below 0.001, or at or above 0.155, count as aligned and store zero.
    /// </summary>
    public void CheckCenter()
    {
        float offX = Mathf.Abs((transform.position.x - 0.08f) % Game.tileWidth);
        float offY = Mathf.Abs((transform.position.y + 0.08f) % Game.tileWidth);
        if (offX > 0.001f && offX < 0.155)
        {
            offCenter.x = offX;
        }
        else
        {
            offCenter.x = 0;
        }
        if (offY > 0.001f && offY < 0.155)
        {
            offCenter.y = offY;
        }
        else
        {
            offCenter.y = 0;
        }
    }

    /// <summary>
    /// A zero-length ray acts as a point test at myTransform. Any collider on waterMask there
    /// starts the "water" death: dead and fall are both set and the room death list is updated. The
    /// health-based death branch is not used.
    /// </summary>
    private void HandleWater()
    {
        RaycastHit2D waterHit = Physics2D.Raycast(myTransform, Vector2.right, 0f, waterMask);
        if (waterHit.collider != null)
        {
            ani.SetTrigger("water");
            dead = true;
            fall = true;
            if (!trapSpawn)
            {
                Game.roomManager.enemyDeadList[Game.roomManager.currentRoom][index] = true;
            }
        }
    }

    /// <summary>
    /// Same point test as HandleWater but on pitMask, triggering the "pit" animation instead.
    /// </summary>
    private void HandlePit()
    {
        RaycastHit2D pitHit = Physics2D.Raycast(myTransform, Vector2.right, 0f, pitMask);
        if (pitHit.collider != null)
        {
            ani.SetTrigger("pit");
            dead = true;
            fall = true;
            if (!trapSpawn)
            {
                Game.roomManager.enemyDeadList[Game.roomManager.currentRoom][index] = true;
            }
        }
    }

    /// <summary>
    /// Ignored while invincible or dead. Armour can end the call before any damage, flash or
    /// invincibility is applied. Otherwise the enemy flashes and loses health, gets invincibility,
    /// stops hurting the player, and is knocked back, or stunned if knockback is disabled.
    /// </summary>
    public void TakeDamage(Vector2 knockDirection, int damage, Vector2 hitPos, bool projectile = false)
    {
        if (currentInvicible > 0 || dead)
        {
            return;
        }
        knockBackDistance = 0.32f;
        if (armorType == ArmorType.Front)
        {
            // Front armour blocks when the hit comes from the side the enemy faces. For example,
            // with dir (1,0), a knockDirection with negative x is blocked. Only an effect and a
            // sound are produced, with no damage and no invincibility.
            if((dir.x > 0 && knockDirection.x < 0) || (dir.x < 0 && knockDirection.x > 0) || (dir.y > 0 && knockDirection.y < 0) || (dir.y < 0 && knockDirection.y > 0))
            {
                Game.roomManager.CreateEffect(5, new Vector3(hitPos.x, hitPos.y, transform.position.z - 0.01f));
                Game.sound.PlayArmorHit();
                return;
            }
        }
        else if (armorType == ArmorType.Shock && projectile == false)
        {
            // Shock armour reflects any hit that is not a projectile: the player is shocked and
            // damaged through this enemy's DamagePlayer, and the enemy takes nothing. Projectiles
            // skip this branch and hurt the enemy normally.
            Game.roomManager.CreateEffect(6, new Vector3(hitPos.x, hitPos.y, transform.position.z - 0.01f));
            Game.sound.PlayShockHit();
            DamagePlayer dp = transform.GetChild(0).GetComponent<DamagePlayer>();
            Game.player.ShockAttackPlayer();
            Game.player.TakeDamage(new Vector2(transform.position.x, transform.position.y), dp);
            return;
        }
        flashTimer = 0.05f;
        sr.material.SetFloat("_FlashAmount", 1f);
        ani.speed = 1;
        stunned = false;
        // Stays off until HandleBlinkAndInvicible sees invincibility run out.
        damagePlayer.enabled = false;

        if (isFrozen)
        {
            if (isFlying)
            {
                Game.roomManager.CreateEffect(13, new Vector3(hitPos.x, hitPos.y, transform.position.z - 0.01f));
            }
            else
            {
                Game.roomManager.CreateEffect(12, new Vector3(hitPos.x, hitPos.y, transform.position.z - 0.01f));
            }
            isFrozen = false;
            // Hitting a frozen enemy shatters the ice and deals 1.5× damage; for example, 4
            // becomes 6. Effect 13 is used for flying enemies and 12 for grounded ones.
            health -= (damage * 1.5f);
            Game.sound.PlayIceBreak();
        }
        else
        {
            health -= damage;
            Game.roomManager.CreateEffect(HitEffect, new Vector3(hitPos.x, hitPos.y, transform.position.z - 0.01f));
        }
        PlayHurtSound();
        currentInvicible = invincibleTime;
        if (canKnock)
        {
            knockBackDirection = knockDirection;
            knockedBack = true;
            currentKnockBackDistance = 0;
        }
        else if (canStop)
        {
            // stunned was cleared just above, so this branch always starts a fresh 1-unit stun.
            if (!stunned)
            {
                stunned = true;
                stunTime = 1f;
            }
        }
    }

    /// <summary>
    /// Knocks the enemy back three times the normal distance (0.96) and breaks any freeze, but
    /// deals no damage. It ignores armour and canKnock, and sets neither invincibility nor the
    /// white flash.
    /// </summary>
    public void ChakramHit(Vector2 knockDirection, Vector2 hitpos)
    {
        if (currentInvicible > 0 || dead)
        {
            return;
        }
        knockBackDistance = 0.96f;
        ani.speed = 1;
        stunned = false;
        if (isFrozen)
        {
            if (isFlying)
            {
                Game.roomManager.CreateEffect(13, new Vector3(hitpos.x, hitpos.y, transform.position.z - 0.01f));
            }
            else
            {
                Game.roomManager.CreateEffect(12, new Vector3(hitpos.x, hitpos.y, transform.position.z - 0.01f));
            }
            isFrozen = false;
            Game.sound.PlayIceBreak();
        }
        else
        {
            Game.roomManager.CreateEffect(15, new Vector3(hitpos.x, hitpos.y, transform.position.z - 0.01f));
        }
        Game.sound.PlayChakramHit();
        knockBackDirection = knockDirection;
        knockedBack = true;
        currentKnockBackDistance = 0;
    }

    /// <summary>
    /// Passes the enemy type, position and floor to the room manager, which decides whether to drop
    /// an item.
    /// </summary>
    public void TryDropSpawn()
    {
        Game.roomManager.TryDropItem(enemyType, transform.position, floor);
    }

    /// <summary>
    /// Starts a 2-unit stun. A stun already running is neither extended nor shortened.
    /// </summary>
    public void StunEnemy()
    {
        if (!stunned)
        {
            stunned = true;
            stunTime = 2f;
        }
    }

    /// <summary>
    /// Ignored when the enemy cannot be slowed. While a slow is active, a new one neither replaces
    /// its amount nor extends its timer.
    /// </summary>
    public void ApplySlow(float amount, float duration)
    {
        if (!canSlow)
        {
            return;
        }

        if (!isSlow)
        {
            isSlow = true;
            slowAmount = amount;
            slowTimer = duration;
        }
    }

    /// <summary>
    /// Ignored when the enemy cannot be frozen. While frozen, further calls do not extend the
    /// freeze.
    /// </summary>
    public void ApplyFreeze(float duration)
    {
        if (!canFreeze)
        {
            return;
        }

        if (!isFrozen)
        {
            isFrozen = true;
            frozenTimer = duration;
        }
    }

    /// <summary>
    /// Ignored when the enemy cannot be poisoned; an active poison is not refreshed. Damage per
    /// second comes from roomManager.poisonDPS in HandleStatus, not from amount.
    /// </summary>
    public void ApplyPoison(float amount, float duration)
    {
        if (!canPoison)
        {
            return;
        }

        if (!isPoison)
        {
            isPoison = true;
            poisonDamage = amount;
            poisonTimer = duration;
            poisonTick = 1f;
        }
    }

    /// <summary>
    /// pos is the caller's progress through the current step and max is the step length. A stunned
    /// enemy does not move. When the enemy is off-centre on the axis it travels along, MoveHalf
    /// brings it back to alignment first.
    /// </summary>
    public void Move(ref float pos, float max)
    {
        if (stunned)
        {
            return;
        }
        if (offCenter.x != 0 && dir.x != 0 && dir.y == 0)
        {
            MoveHalf(ref pos, offCenter.x);
        }
        else if (offCenter.y != 0 && dir.x == 0 && dir.y != 0)
        {
            MoveHalf(ref pos, offCenter.y);
        }
        else
        {
            MoveNormal(ref pos, max);
        }
    }

    /// <summary>
    /// Advances up to one frame's movement, clamped so pos stays within [0, max]. It then moves the
    /// body with the collision checks and sets the depth. pos advances by the clamped delta even
    /// when a wall stops the body.
    /// </summary>
    private void MoveNormal(ref float pos, float max)
    {
        myTransform = transform.position;
        float delta;
        if (isSlow)
        {
            delta = moveSpeed * slowAmount * Game.DeltaTime();
        }
        else
        {
            delta = moveSpeed * Game.DeltaTime();
        }
        // Example: moveSpeed 1, slowAmount 0.5 and a DeltaTime of 0.02 give 0.01. With pos 0.155
        // and max 0.16, the clamp trims that to 0.005.
        delta = Mathf.Clamp(delta + pos, 0 , max) - pos;
        pos = pos + delta;
        // Both axes use the full delta, so a diagonal dir moves delta along x and delta along y.
        if (dir.x != 0)
        {
            HorizontalCollision(ref delta, Mathf.Sign(dir.x), true);
        }
        if (dir.y != 0)
        {
            VerticalCollision(ref delta, Mathf.Sign(dir.y), true);
        }
        if (isFlying)
        {
            FlyDepth();
        }
        else
        {
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
        }
        transform.position = myTransform;
    }

    /// <summary>
    /// Probes two short rays on playerMask, 0.08 and 0.30 below the enemy, 0.08 long, starting 0.04
    /// to the left. With no player in that band, the enemy and its shadow go to ceiling depth.
    /// Otherwise the enemy takes GetFlyingDepth and the shadow takes the global depth.
    /// </summary>
    private void FlyDepth()
    {
        RaycastHit2D topHit = Physics2D.Raycast(new Vector2(myTransform.x - 0.04f, myTransform.y - 0.08f), Vector2.right, 0.08f, playerMask);
        RaycastHit2D botHit = Physics2D.Raycast(new Vector2(myTransform.x - 0.04f, myTransform.y - 0.30f), Vector2.right, 0.08f, playerMask);
        if (topHit.collider == null && botHit.collider == null)
        {
            myTransform.z = Game.GetCeilingDepth(floor);
            if (shadow != null)
            {
                shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, Game.GetCeilingDepth(floor));
            }
        }
        else
        {
            Debug.Log("Hit");
            myTransform.z = Game.GetFlyingDepth(myTransform, floor);
            if (shadow != null)
            {
                shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, Game.GetGobalDepth(shadow.transform.position, floor));
            }
        }
    }

    /// <summary>
    /// Moves at half speed toward alignment. The max argument is replaced by the offCenter
    /// component, so pos stops exactly at the offset. pos is then set to tileWidth, so the caller
    /// sees the step as finished.
    /// </summary>
    private void MoveHalf(ref float pos, float max)
    {
        Debug.Log("Half");
        myTransform = transform.position;
        if (offCenter.x != 0)
        {
            max = offCenter.x;
        }
        else if (offCenter.y != 0)
        {
            max = offCenter.y;
        }
        float delta;
        if (isSlow)
        {
            delta = moveSpeed * 0.5f * slowAmount * Game.DeltaTime();
        }
        else
        {
            delta = moveSpeed * 0.5f * Game.DeltaTime();
        }
        delta = Mathf.Clamp(delta + pos, 0, max) - pos;
        pos = pos + delta;
        if (dir.x != 0)
        {
            HorizontalCollision(ref delta, Mathf.Sign(dir.x), true);
        }
        if (dir.y != 0)
        {
            VerticalCollision(ref delta, Mathf.Sign(dir.y), true);
        }
        if (isFlying)
        {
            FlyDepth();
        }
        else
        {
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
        }
        transform.position = myTransform;
        if (offCenter.x != 0 && pos == offCenter.x)
        {
            pos = Game.tileWidth;
        }
        else if (offCenter.y != 0 && pos == offCenter.y)
        {
            pos = Game.tileWidth;
        }
    }

    /// <summary>
    /// Casts three rays along x, at the bottom, middle and top of the box, each pulled 2% toward
    /// the centre. Each starts at the box centre shifted by delta and runs half the box width,
    /// reaching the leading edge at the new position. On a hit, x snaps so that edge touches the
    /// hit point and the method returns true; otherwise x advances by delta. Only colliders within
    /// one unit of the current z count.
    /// </summary>
    private bool HorizontalCollision(ref float delta, float sign, bool facing)
    {
        if (facing)
        {
            ani.SetFloat("moveX", sign);
            ani.SetFloat("moveY", 0);
        }
        float leftRight = myTransform.x + delta * sign + box.offset.x;
        float topBot;
        float collideX = box.size.x / 2;
        float collideY = box.size.y / 2;
        float minZ = myTransform.z - 1f;
        float maxZ = myTransform.z + 1f;
        for (int i = -1; i < 2; i++)
        {
            topBot = myTransform.y + box.offset.y + (i * collideY) * 0.98f;
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(leftRight, topBot), new Vector2(sign, 0), collideX, collisionMask, minZ, maxZ);
            if (hit.collider != null)
            {
                myTransform.x = hit.point.x - (sign * collideX) - box.offset.x;
                return true;
            }
        }
        myTransform.x += (delta * sign);
        return false;
    }

    /// <summary>
    /// Vertical mirror of HorizontalCollision: three rays spread across the box width, each half
    /// the box height long, snapping y to the first hit.
    /// </summary>
    private bool VerticalCollision(ref float delta, float sign, bool facing)
    {
        if (facing)
        {
            ani.SetFloat("moveY", sign);
            ani.SetFloat("moveX", 0);
        }
        float leftRight;
        float topBot = myTransform.y + delta * sign + box.offset.y;
        float collideX = box.size.x / 2;
        float collideY = box.size.y / 2;
        float minZ = myTransform.z - 1f;
        float maxZ  = myTransform.z + 1f;
        for (int i = -1; i < 2; i++)
        {
            leftRight = myTransform.x + box.offset.x + (i * collideX) * 0.98f;
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(leftRight, topBot), new Vector2(0, sign), collideY, collisionMask, minZ, maxZ);
            if (hit.collider != null)
            {
                myTransform.y = hit.point.y - (sign * collideY) - box.offset.y;
                return true;
            }
        }
        myTransform.y += (delta * sign);
        return false;
    }

    /// <summary>
    /// Picks uniformly among the four neighbouring tiles, one tileWidth from myTransform, that are
    /// free. dir becomes zero when none is free.
    /// </summary>
    public void RandomDirection()
    {
        List<Vector2> open = new List<Vector2>();
        if (Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y), collisionMask))
        {
            open.Add(Vector2.right);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y), collisionMask))
        {
            open.Add(Vector2.left);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(Vector2.up);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(Vector2.down);
        }
        if (open.Count == 0)
        {
            dir = Vector2.zero;
            return;
        }
        int index = Random.Range(0, open.Count);
        dir = open[index];
    }
    
    /// <summary>
    /// The …Free flags are set when the side is free. A diagonal is offered only when both
    /// neighbouring sides are free as well, so moves never cut a wall corner. With nothing free,
    /// dir becomes zero and the enemy stands still.
    /// </summary>
    public void Random8Direction()
    {
        List<Vector2> open = new List<Vector2>();
        bool rightFree = false;
        bool leftFree = false;
        bool upFree = false;
        bool downFree = false;
        
        if (Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y), collisionMask))
        {
            open.Add(Vector2.right);
            rightFree = true;
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y), collisionMask))
        {
            open.Add(Vector2.left);
            leftFree = true;
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(Vector2.up);
            upFree = true;
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(Vector2.down);
            downFree = true;
        }

        if (upFree && rightFree && Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(1, 1));
        }
        if (upFree && leftFree && Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(-1, 1));
        }
        if (downFree && rightFree && Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(1, -1));
        }
        if (downFree && leftFree && Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(-1, -1));
        }

        if (open.Count == 0)
        {
            dir = Vector2.zero;
            return;
        }
        int index = Random.Range(0, open.Count);
        dir = open[index];
    }

    /// <summary>
    /// Looks for the player along the axis of dir only, with x checked before y. Three parallel
    /// rays are cast, spread over half the box size either side, reaching 18 tiles sideways or 14
    /// tiles up and down. Only layers in playerMask are tested. A zero dir returns false.
    /// </summary>
    public bool CheckSight()
    {
        float px, py;
        if (dir.x < 0)
        {
            px = transform.position.x;
            for (int i = -1; i < 2; i++)
            {
                py = transform.position.y + (i * (box.size.y / 2));
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(px, py), -Vector2.right, Game.tileWidth * 18, playerMask);
                if (hit.collider != null)
                {
                    return true;
                }
            }
        }
        else if (dir.x > 0)
        {
            px = transform.position.x;
            for (int i = -1; i < 2; i++)
            {
                py = transform.position.y + (i * (box.size.y / 2));
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(px, py), Vector2.right, Game.tileWidth * 18, playerMask);
                if (hit.collider != null)
                {
                    return true;
                }
            }
        }
        else if (dir.y < 0)
        {
            py = transform.position.y;
            for (int i = -1; i < 2; i++)
            {
                px = transform.position.x + (i * (box.size.x / 2));
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(px, py), -Vector2.up, Game.tileWidth * 14, playerMask);
                if (hit.collider != null)
                {
                    return true;
                }
            }
        }
        else if (dir.y > 0)
        {
            py = transform.position.y;
            for (int i = -1; i < 2; i++)
            {
                px = transform.position.x + (i * (box.size.x / 2));
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(px, py), Vector2.up, Game.tileWidth * 14, playerMask);
                if (hit.collider != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Off-centre enemies first try to finish aligning along that axis. Otherwise, with turn 0.3
    /// and homing 0.5, 15% of calls home in, 15% try a perpendicular turn and fall back to forward,
    /// and 70% go forward. TryForward itself falls back to a random free tile.
    /// </summary>
    public void ChooseDirection(float homing, float turn)
    {
        if (centerAlign)
        {
            CheckCenter();
        }
        Vector2 tile = new Vector2(transform.position.x, transform.position.y);
        bool turnVert = false;
        bool turnHorz = false;

        if (offCenter.x != 0)
        {
            if (TryHorz(tile))
            {
                return;
            }
        }
        else if (offCenter.y != 0)
        {
            if (TryVert(tile))
            {
                return;
            }
        }
        if (Random.Range(0f, 1f) < turn)
        {
            if (Random.Range(0f, 1f) < homing)
            {
                TryHoming();
                return;
            }
            else
            {
                // turnVert marks current vertical travel, or a zero dir, so TryHorz is tried;
                // turnHorz marks horizontal travel, so TryVert is tried.
                if (dir.x == 0)
                {
                    turnVert = true;
                }
                else
                {
                    turnHorz = true;
                }
            }
        }
        if (turnVert)
        {
            if (!TryHorz(tile))
            {
                TryForward(tile);
            }
        }
        else if (turnHorz)
        {
            if (!TryVert(tile))
            {
                TryForward(tile);
            }
        }
        else
        {
            TryForward(tile);
        }
    }

    /// <summary>
    /// Eight-way version without the alignment step. With probability turn, it homes in with
    /// probability homing and otherwise picks a random eight-way direction. Failing the turn roll,
    /// it keeps the current direction when that is still free and picks a random one otherwise.
    /// </summary>
    public void Choose8Direction(float homing, float turn)
    {
        if (centerAlign)
        {
            CheckCenter();
        }
        Vector2 tile = new Vector2(transform.position.x, transform.position.y);
        if (Random.Range(0f, 1f) <= turn)
        {
            if (Random.Range(0f, 1f) <= homing)
            {
                Try8Homing();
                return;
            }
            else
            {
                Random8Direction();
            }
        }
        else
        {
            if (!Try8Forward(tile))
            {
                Random8Direction();
            }
        }
    }

    /// <summary>
    /// Greedy step toward the player. Among free neighbours, it takes the one strictly closer to
    /// the player than the enemy is now, and on ties the first in the order left, right, down, up.
    /// If none is closer, it picks a random free neighbour; if none is free, dir is unchanged.
    /// Example: enemy at (0,0), tileWidth 1, player at (3,0): right scores 2 against 3 and is
    /// chosen.
    /// </summary>
    public void TryHoming()
    {
        if (Game.player == null)
        {
            return;
        }
        Vector2 playerPos = Game.player.transform.position;
        List<Vector2> open = new List<Vector2>();
        List<float> distance = new List<float>();

        if (Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y), collisionMask))
        {
            open.Add(new Vector2(-1, 0));
            distance.Add((new Vector2(myTransform.x - Game.tileWidth, myTransform.y) - playerPos).magnitude);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y), collisionMask))
        {
            open.Add(new Vector2(1, 0));
            distance.Add((new Vector2(myTransform.x + Game.tileWidth, myTransform.y) - playerPos).magnitude);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(0, -1));
            distance.Add((new Vector2(myTransform.x, myTransform.y - Game.tileWidth) - playerPos).magnitude);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(0, 1));
            distance.Add((new Vector2(myTransform.x, myTransform.y + Game.tileWidth) - playerPos).magnitude);
        }

        if (open.Count == 0)
        {
            return;
        }
        float closest = (new Vector2(myTransform.x, myTransform.y) - playerPos).magnitude;
        int index = -1;
        for (int i = 0; i < open.Count; i++)
        {
            if (distance[i] < closest)
            {
                index = i;
                closest = distance[i];
            }
        }
        if (index == -1)
        {
            dir = open[Random.Range(0, open.Count)];
        }
        else
        {
            dir = open[index];
        }
    }

    /// <summary>
    /// Same greedy rule as TryHoming, adding diagonals only where both bordering sides and the
    /// diagonal tile are free.
    /// </summary>
    public void Try8Homing()
    {
        if (Game.player == null)
        {
            return;
        }
        bool up = false, down = false, right = false, left = false;
        Vector2 playerPos = Game.player.transform.position;
        List<Vector2> open = new List<Vector2>();
        List<float> distance = new List<float>();

        if (Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y), collisionMask))
        {
            left = true;
            open.Add(new Vector2(-1, 0));
            distance.Add((new Vector2(myTransform.x - Game.tileWidth, myTransform.y) - playerPos).magnitude);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y), collisionMask))
        {
            right = true;
            open.Add(new Vector2(1, 0));
            distance.Add((new Vector2(myTransform.x + Game.tileWidth, myTransform.y) - playerPos).magnitude);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y - Game.tileWidth), collisionMask))
        {
            down = true;
            open.Add(new Vector2(0, -1));
            distance.Add((new Vector2(myTransform.x, myTransform.y - Game.tileWidth) - playerPos).magnitude);
        }
        if (Game.IsLocationFree(new Vector2(myTransform.x, myTransform.y + Game.tileWidth), collisionMask))
        {
            up = true;
            open.Add(new Vector2(0, 1));
            distance.Add((new Vector2(myTransform.x, myTransform.y + Game.tileWidth) - playerPos).magnitude);
        }

        if (up && right && Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(1, 1));
            distance.Add((new Vector2(myTransform.x + Game.tileWidth, myTransform.y + Game.tileWidth) - playerPos).magnitude);
        }
        if (down && right && Game.IsLocationFree(new Vector2(myTransform.x + Game.tileWidth, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(1, -1));
            distance.Add((new Vector2(myTransform.x + Game.tileWidth, myTransform.y - Game.tileWidth) - playerPos).magnitude);
        }
        if (left && down && Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(-1, -1));
            distance.Add((new Vector2(myTransform.x - Game.tileWidth, myTransform.y - Game.tileWidth) - playerPos).magnitude);
        }
        if (left && up && Game.IsLocationFree(new Vector2(myTransform.x - Game.tileWidth, myTransform.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(-1, 1));
            distance.Add((new Vector2(myTransform.x - Game.tileWidth, myTransform.y + Game.tileWidth) - playerPos).magnitude);
        }

        if (open.Count == 0)
        {
            return;
        }
        float closest = (new Vector2(myTransform.x, myTransform.y) - playerPos).magnitude;
        int index = -1;
        for (int i = 0; i < open.Count; i++)
        {
            if (distance[i] < closest)
            {
                index = i;
                closest = distance[i];
            }
        }
        if (index == -1)
        {
            dir = open[Random.Range(0, open.Count)];
        }
        else
        {
            dir = open[index];
        }
    }

    /// <summary>
    /// Sets dir to a random free horizontal neighbour and returns true; returns false with dir
    /// unchanged when both are blocked.
    /// </summary>
    public bool TryHorz(Vector2 p)
    {
        List<Vector2> open = new List<Vector2>();
        if (Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y), collisionMask))
        {
            open.Add(new Vector2(-1, 0));
        }
        if (Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y), collisionMask))
        {
            open.Add(new Vector2(1, 0));
        }
        if (open.Count > 0)
        {
            int index = Random.Range(0, open.Count);
            dir = open[index];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Vertical counterpart of TryHorz.
    /// </summary>
    public bool TryVert(Vector2 p)
    {
        List<Vector2> open = new List<Vector2>();
        if (Game.IsLocationFree(new Vector2(p.x, p.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(0, -1));
        }
        if (Game.IsLocationFree(new Vector2(p.x, p.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(0, 1));
        }
        if (open.Count > 0)
        {
            int index = Random.Range(0, open.Count);
            dir = open[index];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Random choice among the free tiles of all four neighbours; returns false and leaves dir as
    /// it was when none is free.
    /// </summary>
    public bool TryRandom(Vector2 p)
    {
        List<Vector2> open = new List<Vector2>();
        if (Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y), collisionMask))
        {
            open.Add(new Vector2(-1, 0));
        }
        if (Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y), collisionMask))
        {
            open.Add(new Vector2(1, 0));
        }
        if (Game.IsLocationFree(new Vector2(p.x, p.y - Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(0, -1));
        }
        if (Game.IsLocationFree(new Vector2(p.x, p.y + Game.tileWidth), collisionMask))
        {
            open.Add(new Vector2(0, 1));
        }

        if (open.Count > 0)
        {
            int index = Random.Range(0, open.Count);
            dir = open[index];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps the current axis direction, reduced to a unit step, when the next tile that way is
    /// free, with x checked first for a diagonal dir. Otherwise, including for a zero dir, it falls
    /// back to TryRandom.
    /// </summary>
    public bool TryForward(Vector2 p)
    {
        if (dir.x < 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y), collisionMask))
            {
                dir = new Vector2(-1, 0);
                return true;
            }
        }
        else if (dir.x > 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y), collisionMask))
            {
                dir = new Vector2(1, 0);
                return true;
            }
        }
        else if (dir.y < 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x, p.y - Game.tileWidth), collisionMask))
            {
                dir = new Vector2(0, -1);
                return true;
            }
        }
        else if (dir.y > 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x, p.y + Game.tileWidth), collisionMask))
            {
                dir = new Vector2(0, 1);
                return true;
            }
        }
        return TryRandom(p);
    }

    /// <summary>
    /// Keeps the current eight-way direction when it is still open; a diagonal also needs both
    /// bordering side tiles free. It returns false with dir unchanged, and has no random fallback
    /// of its own.
    /// </summary>
    public bool Try8Forward(Vector2 p)
    {
        if (dir.x < 0 && dir.y == 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y), collisionMask))
            {
                dir = new Vector2(-1, 0);
                return true;
            }
        }
        else if (dir.x > 0 && dir.y == 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y), collisionMask))
            {
                dir = new Vector2(1, 0);
                return true;
            }
        }
        else if (dir.y < 0 && dir.x == 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x, p.y - Game.tileWidth), collisionMask))
            {
                dir = new Vector2(0, -1);
                return true;
            }
        }
        else if (dir.y > 0 && dir.x == 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x, p.y + Game.tileWidth), collisionMask))
            {
                dir = new Vector2(0, 1);
                return true;
            }
        }
        else if (dir.x > 0 && dir.y > 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y + Game.tileWidth), collisionMask) && 
                Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x, p.y + Game.tileWidth), collisionMask))
            {
                dir = new Vector2(1, 1);
                return true;
            }
        }
        else if (dir.x > 0 && dir.y < 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y - Game.tileWidth), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x + Game.tileWidth, p.y), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x, p.y - Game.tileWidth), collisionMask))
            {
                dir = new Vector2(1, -1);
                return true;
            }
        }
        else if (dir.x < 0 && dir.y > 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y + Game.tileWidth), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x, p.y + Game.tileWidth), collisionMask))
            {
                dir = new Vector2(-1, 1);
                return true;
            }
        }
        else if (dir.x < 0 && dir.y < 0)
        {
            if (Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y - Game.tileWidth), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x - Game.tileWidth, p.y), collisionMask) &&
                Game.IsLocationFree(new Vector2(p.x, p.y - Game.tileWidth), collisionMask))
            {
                dir = new Vector2(-1, -1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each sound helper plays one clip chosen at random from its array, and does nothing when the
    /// array is empty.
    /// </summary>
    private void PlayIdleSound()
    {
        if (idleSound.Length > 0)
        {
            Game.sound.PlaySound(idleSound[Random.Range(0, idleSound.Length)]);
        }
    }

    private void PlayHurtSound()
    {
        if (hurtSound.Length > 0)
        {
            Game.sound.PlaySound(hurtSound[Random.Range(0, hurtSound.Length)]);
        }
    }

    private void PlayAttackSound()
    {
        if (attackSound.Length > 0)
        {
            Game.sound.PlaySound(attackSound[Random.Range(0, attackSound.Length)]);
        }
    }

    private void PlayDeathSound()
    {
        if (deathSound.Length > 0)
        {
            Game.sound.PlaySound(deathSound[Random.Range(0, deathSound.Length)]);
        }
    }

    /// <summary>
    /// Plays the sound manager's shared poof sound rather than a clip set on this enemy.
    /// </summary>
    private void PlayPoofSound()
    {
        Game.sound.PlayPoofSound();
    }
}
