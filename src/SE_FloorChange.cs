using UnityEngine;

/// <summary>
/// Stairs: a player on floor who steps onto this tile is moved to floorChange, and sorts with that
/// floor from then on.
/// </summary>
public class SE_FloorChange : MonoBehaviour
{
    public int floor;
    public int floorChange;
    public LayerMask playerMask;

    void Start()
    {
        Vector3 position = transform.position;
        position.z = Game.GetFloorDepth(floor);
        transform.position = position;
    }

    void Update()
    {
        // The depth window finds only a player on this event's floor, so one already moved is not
        // found again.
        float depth1 = Game.GetGobalDepth(transform.position, floor) - 1;
        float depth2 = depth1 + 2;
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(-0.06f, 0, 0), Vector2.right, 0.12f, playerMask, depth1, depth2);
        if (hit.collider != null)
        {
            PlayerControl player = hit.collider.gameObject.GetComponent<PlayerControl>();
            if (player != null)
            {
                player.floor = floorChange;
                player.SetDepth(true);
            }
        }
    }
}
