using UnityEngine;

/// <summary>
/// The enemy prefabs, one per EnemyType member in the enum's order. RoomManager calls SpawnEnemy
/// on the object it holds without cloning it, so this keeps prefab references only.
/// </summary>
public class EnemyList : MonoBehaviour
{
    public GameObject[] enemyPrefs;

    /// <summary>
    /// Clones the kind's prefab at the centre of a random tile of spawnBox. The box is counted in
    /// tiles from the room's top-left origin, rows going down, so (2,3,1,1) is the single tile at
    /// column 2, row 3. Returns null when the kind has no prefab. The caller sets index, type,
    /// parent and depth.
    /// </summary>
    public GameObject SpawnEnemy(EnemyType type, Rect spawnBox, Vector2 roomOrigin)
    {
        int i = (int)type;
        if (enemyPrefs == null || i >= enemyPrefs.Length || enemyPrefs[i] == null)
        {
            return null;
        }
        int col = (int)spawnBox.x + Random.Range(0, (int)spawnBox.width);
        int row = (int)spawnBox.y + Random.Range(0, (int)spawnBox.height);
        GameObject enemy = Instantiate(enemyPrefs[i]);
        enemy.transform.position = new Vector3(roomOrigin.x + col * Game.tileWidth + Game.tileWidth / 2, roomOrigin.y - row * Game.tileWidth - Game.tileWidth / 2, 0);
        return enemy;
    }
}
