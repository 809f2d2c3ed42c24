using UnityEngine;


/// <summary>
/// Class <c>TimedLife</c> is a mushroom like enemy. This enemy is removed after a certain 
/// amount of time has passed. 
/// </summary>
public class TimedLife : EnemyBehavior
{
    /// <variable> spawnSound> array that holds the sounds the enemy could spawn with </summary>
    public AudioClip[] spawnSound;

    /// <variable> playerMask> the layers that collide with the enemy </summary>
    public LayerMask playerMask;

    /// <variable> slowEffect> Whether the enemy causes a slow </summary>
    public bool slowEffect;

    /// <variable> slowAmount> amount the enemy slows the player</summary>
    public float slowAmount;

    /// <variable> slowLength> how long the slow lasts</summary>
    public float slowLength;

    /// <variable> ani </variable> The enemy's animator variable </summary>
    private Animator ani;

    /// <variable> time </variable> The remaining lifetime of the enemy </summary>
    public float time;

    /// <variable> pos </variable> The how much this traveled in the current direction </summary>
    private float pos;

    /// <variable> turn </variable> Determines the turn speed of the enemy </summary>
    public float turn;

    /// <variable> dir </variable> the enemy's direction </summary>
    private Vector2 dir;

    /// <variable> enemy </variable> the Enemy controller script </summary>
    private EnemyControl enemy;

    /// <variable> dead </variable> Whether the enemy has despawned </summary>
    private bool dead;

    /// <variable> delay </variable> How long the enemy takes to spawn in </summary>
    private float delay = 0.385f;

    /// <variable> depthDelay </variable> How long the enemy takes to spawn z-depth </summary>
    private float depthDelay = 0.5f;

    /// <variable> goDown </variable> Whether the enemy tires to turn downwards </summary>
    private bool goDown = true;

    public override void Init(EnemyControl Enemy)
    {
        // spawnSound must not be empty. Random.Range(0, 0) returns 0, which is out of range for an
        // empty array.
        Game.sound.PlaySound(spawnSound[Random.Range(0, spawnSound.Length)]);
        ani = GetComponent<Animator>();
        enemy = Enemy;
        enemy.centerAlign = false;
        // The enemy starts facing down, which the goDown phase relies on.
        enemy.direction = Vector2.down;
    }

    public override void Run()
    {
        // Once dead, nothing else runs; the "dead" animator flag handles the despawn.
        if (dead) { return; }
        // When lifetime runs out the enemy is flagged dead, but the rest of this frame still runs.
        if (time <= 0)
        {
            ani.SetBool("dead", true);
            dead = true;
        }
        else
        {
            time -= Time.deltaTime;
        }
        if(slowEffect)
        {
            // Three rays at y +0.07, 0 and -0.07, each from x-0.07 spanning 0.14 to the right,
            // cover a 0.14 square around the centre. A player hit slows the player and ends the
            // enemy at once.
            for (int i = -1; i < 2; i++)
            {
                float y = transform.position.y - 0.07f * i;
                float sX = transform.position.x - 0.07f;
                RaycastHit2D playerHit = Physics2D.Raycast(new Vector2(sX, y), Vector2.right, 0.14f, playerMask);
                if (playerHit.collider != null)
                {
                    Game.player.InflictSlow(slowLength, slowAmount);
                    ani.SetBool("dead", true);
                    dead = true;
                    return;
                }
            }
        }
        // The spawn-in delay (0.385 s) blocks movement and holds depth at the ceiling.
        if (delay > 0)
        {
            delay-=Time.deltaTime;
            enemy.SetCeilDepth();
            return;
        }
        // Movement runs in 0.16 tile steps, and a new direction is only chosen on reaching a tile
        // boundary.
        if (pos < Game.tileWidth)
        {
            enemy.Move(ref pos, Game.tileWidth);
            if(pos >= Game.tileWidth)
            {
                pos = 0;
                // The enemy keeps heading down while Try8Forward succeeds. The first failure
                // switches it to turning for good.
                if(goDown)
                {
                    if(!enemy.Try8Forward(transform.position))
                    {
                        goDown = false;
                        enemy.Choose8Direction(0, turn);
                    }
                }else
                {
                    enemy.Choose8Direction(0, turn);
                }
            }
        }
        // This only counts down after the spawn delay ends, so ceiling depth is held for about
        // 0.885 s in total.
        if(depthDelay > 0)
        {
            depthDelay-= Time.deltaTime;
            enemy.SetCeilDepth();
        }
    }
}
