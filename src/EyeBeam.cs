using UnityEngine;

/// <summary>
/// Monova's eye beam. EB_Monova places it in front of the eye, sets direction and floor, and
/// destroys it after beamTime. Each frame it reaches along direction to the first wall on
/// collisionMask, at most maxLength, and its box, which carries the DamagePlayer, covers that
/// reach.
/// </summary>
public class EyeBeam : MonoBehaviour
{
    public Vector2 direction;
    public int floor;
    public LayerMask collisionMask;
    public float maxLength = 2.88f;
    public float width = 0.08f;

    private BoxCollider2D box;

    void Start()
    {
        box = GetComponent<BoxCollider2D>();
        Reach();
    }

    void Update()
    {
        Reach();
    }

    /// <summary>
    /// The ray stays within the floor's z window, as the other floor-bound rays do.
    /// </summary>
    private void Reach()
    {
        float z = Game.GetGobalDepth(transform.position, floor);
        float length = maxLength;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, maxLength, collisionMask, z - 1, z + 1);
        if (hit.collider != null)
        {
            length = hit.distance;
        }
        box.offset = direction * (length / 2);
        if (direction.x != 0)
        {
            box.size = new Vector2(length, width);
        }
        else
        {
            box.size = new Vector2(width, length);
        }
    }
}
