using UnityEngine;

public class EnemyList : MonoBehaviour
{
    public GameObject SpawnEnemy(EnemyType type, Rect spawnBox, Vector2 roomOrigin)
    {
        return null;
    }
}
