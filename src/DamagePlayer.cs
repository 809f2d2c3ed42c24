using UnityEngine;

public class DamagePlayer : MonoBehaviour
{
    public float damage;
    public bool ignoreShield;
    public bool hurtCape = true;

    public void DestroyProjectile()
    {
    }
}
