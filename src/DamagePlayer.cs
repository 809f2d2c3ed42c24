using UnityEngine;

/// <summary>
/// Something that hurts the player on contact: an enemy's hit box or a projectile. The player finds
/// it through its damageMask rays; disabling the component switches the contact damage off.
/// </summary>
public class DamagePlayer : MonoBehaviour
{
    public float damage = 1;
    public bool ignoreShield;
    public bool hurtCape;

    /// <summary>
    /// Removes the projectile this sits on, after it hit the player, the shield or a wall. On
    /// anything that is not a Projectile (an enemy's hit box) it does nothing. The damage is switched
    /// off at once, because Destroy only takes effect at the end of the frame.
    /// </summary>
    public void DestroyProjectile()
    {
        Projectile projectile = GetComponent<Projectile>();
        if (projectile == null)
        {
            return;
        }

        enabled = false;
        projectile.PlayHitSound();
        Destroy(gameObject);
    }
}
