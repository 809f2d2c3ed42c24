using UnityEngine;

/// <summary>
/// A block the manifestor conjures one tile ahead of the player. Its collider stays off until
/// TryInit finds the spot free, then it stands in the way like a wall. The animator's despawn state
/// removes it.
/// </summary>
public class BlockItem : MonoBehaviour
{
    /// <summary>
    /// What must not be on the spot: walls, water, pits, enemies and other blocks.
    /// </summary>
    public LayerMask blockMask;
    public AudioClip spawnSound;
    public AudioClip despawnSound;

    /// <summary>
    /// On a spot that is not free the block removes itself and returns false.
    /// </summary>
    public bool TryInit(int floor)
    {
        Vector3 pos = transform.position;
        if (!Game.IsLocationFree(pos, blockMask))
        {
            Destroy(gameObject);
            return false;
        }

        pos.z = Game.GetGobalDepth(pos, floor);
        transform.position = pos;
        GetComponent<BoxCollider2D>().enabled = true;
        Game.sound.PlaySound(spawnSound);
        return true;
    }

    public void Despawn()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        Game.sound.PlaySound(despawnSound);
        GetComponent<Animator>().SetTrigger("despawn");
    }
}
