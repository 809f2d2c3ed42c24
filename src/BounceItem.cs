using UnityEngine;

/// <summary>
/// One shot of the split shot. It flies straight, over water and pits, turns back at walls,
/// damages the first enemy or boss it touches and vanishes after maxBounces bounces or lifeTime
/// seconds. The red shot and the blue one differ only in colour (animator bool "red").
/// </summary>
public class BounceItem : MonoBehaviour
{
    public float speed = 1.2f;
    public int damage = 1;
    public int maxBounces = 3;
    public float lifeTime = 3f;
    public LayerMask enemyMask;
    public LayerMask collisionMask;
    public AudioClip bounceSound;
    public AudioClip hitSound;

    int floor;
    Vector2 direction;
    int bounces;
    float time;

    public void Init(Vector3 pos, Direction dir, bool red, int Floor)
    {
        floor = Floor;
        if (dir == Direction.Right)
            direction = Vector2.right;
        else if (dir == Direction.Left)
            direction = Vector2.left;
        else if (dir == Direction.Up)
            direction = Vector2.up;
        else
            direction = Vector2.down;

        pos.z = Game.GetProjectileDepth(pos, floor);
        transform.position = pos;
        GetComponent<Animator>().SetBool("red", red);
    }

    void Update()
    {
        Vector3 pos = transform.position;

        // A 0.02 ray centred on the shot, on its floor only, as the other player shots do.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(pos.x - 0.01f, pos.y), Vector2.right, 0.02f, enemyMask, pos.z - 1, pos.z + 1);
        if (hit.collider != null)
        {
            EnemyControl enemy = hit.collider.GetComponent<EnemyControl>();
            if (enemy != null)
            {
                enemy.TakeDamage(direction, damage, hit.point, true);
            }
            BossControl boss = hit.collider.GetComponent<BossControl>();
            if (boss != null)
            {
                boss.TakeHit(damage, hit.point);
            }
            Game.sound.PlaySound(hitSound);
            Destroy(gameObject);
            return;
        }

        time += Time.deltaTime;
        if (time >= lifeTime)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 step = direction * speed * Time.deltaTime;
        if (!Game.IsLocationFree(pos + step, collisionMask, false, 0.06f, 0.06f))
        {
            bounces++;
            if (bounces > maxBounces)
            {
                Destroy(gameObject);
                return;
            }
            Game.sound.PlaySound(bounceSound);
            direction = -direction;
            return;
        }

        pos += step;
        pos.z = Game.GetProjectileDepth(pos, floor);
        transform.position = pos;
    }
}
