using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bomb the player placed. After fuseTime it explodes: rows of rays sweep a square of
/// 2 * blastRange around it on its floor, hurting enemies and bosses, hitting switches and breaking
/// bomb walls. Each object is struck once. The animator's explode state removes the bomb.
/// </summary>
public class BombItem : MonoBehaviour
{
    public int floor;
    public float fuseTime = 2f;
    public float blastRange = 0.24f;
    public int damage = 2;
    public LayerMask enemyMask;
    public LayerMask bossMask;
    public LayerMask switchMask;
    public LayerMask bombWallMask;
    public AudioClip fuseSound;
    public AudioClip explodeSound;

    float timer;
    bool exploded;

    void Start()
    {
        Vector3 pos = transform.position;
        pos.z = Game.GetGobalDepth(pos, floor);
        transform.position = pos;
        Game.sound.PlaySound(fuseSound);
    }

    void Update()
    {
        if (exploded)
        {
            return;
        }

        timer += Time.deltaTime;
        if (timer >= fuseTime)
        {
            Explode();
        }
    }

    void Explode()
    {
        exploded = true;
        Game.sound.PlaySound(explodeSound);
        GetComponent<Animator>().SetTrigger("explode");

        Vector3 pos = transform.position;
        int mask = enemyMask | bossMask | switchMask | bombWallMask;
        HashSet<GameObject> struck = new HashSet<GameObject>();
        // Five rows 0.5 * blastRange apart, each 2 * blastRange long, cover the square.
        for (int i = -2; i <= 2; i++)
        {
            Vector2 start = new Vector2(pos.x - blastRange, pos.y + blastRange * i / 2f);
            RaycastHit2D[] hits = Physics2D.RaycastAll(start, Vector2.right, 2 * blastRange, mask, pos.z - 1, pos.z + 1);
            foreach (RaycastHit2D hit in hits)
            {
                if (struck.Add(hit.collider.gameObject))
                {
                    Strike(hit, pos);
                }
            }
        }
    }

    void Strike(RaycastHit2D hit, Vector3 pos)
    {
        GameObject obj = hit.collider.gameObject;
        // Enemies are pushed away from the bomb along the larger axis. The blast is not a melee
        // hit, so shock armour does not zap the player.
        Vector2 away = hit.point - (Vector2)pos;
        Vector2 knock = Mathf.Abs(away.x) > Mathf.Abs(away.y) ? new Vector2(Mathf.Sign(away.x), 0) : new Vector2(0, Mathf.Sign(away.y));

        EnemyControl enemy = obj.GetComponent<EnemyControl>();
        if (enemy != null)
        {
            enemy.TakeDamage(knock, damage, hit.point, true);
        }
        BossControl boss = obj.GetComponent<BossControl>();
        if (boss != null)
        {
            boss.TakeHit(damage, hit.point);
        }
        SE_Switch sw = obj.GetComponent<SE_Switch>();
        if (sw != null)
        {
            sw.HitSwitch(SwitchEvent.Damage);
        }
        // A bomb wall's colliders are the wall itself and its first child.
        SE_BombWall wall = obj.GetComponent<SE_BombWall>();
        if (wall == null && obj.transform.parent != null)
        {
            wall = obj.transform.parent.GetComponent<SE_BombWall>();
        }
        if (wall != null)
        {
            wall.BreakWall();
        }
    }
}
