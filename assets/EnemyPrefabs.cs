using UnityEngine;

public static class EnemyPrefabs
{
    public static void Attach(EnemyList list)
    {
    }
}
