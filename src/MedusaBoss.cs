using UnityEngine;

public class MedusaBoss : BossControl
{
    public override void TakeHit(int damage, Vector2 hitPos)
    {
    }
}
