using UnityEngine;

/// <summary>
/// A passage out of the room: the player who steps on it heading in dir walks tiles more tiles in
/// dir, then the screen scrolls to the room beyond in dir.
/// </summary>
public class SE_RoomChange : MonoBehaviour
{
    public int floor;
    public Direction dir;
    public int tiles;
    public LayerMask playerMask;

    void Start()
    {
        Vector3 position = transform.position;
        position.z = Game.GetFloorDepth(floor);
        transform.position = position;
    }

    void Update()
    {
        // Only a player heading out in dir takes the passage; one walking in crosses it.
        if (Game.gameState != GameState.Play || !Heading())
        {
            return;
        }

        float depth1 = Game.GetGobalDepth(transform.position, floor) - 1;
        float depth2 = depth1 + 2;
        RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(-0.06f, 0, 0), Vector2.right, 0.12f, playerMask, depth1, depth2);
        if (hit.collider != null)
        {
            Room room = Game.roomManager.FindAdjRoom(dir, tiles);
            if (room != null)
            {
                Game.roomManager.ChangeRooms(room, dir, tiles);
            }
        }
    }

    bool Heading()
    {
        switch (dir)
        {
            case Direction.Up:
                return MyInput.GetUp();
            case Direction.Down:
                return MyInput.GetDown();
            case Direction.Left:
                return MyInput.GetLeft();
            default:
                return MyInput.GetRight();
        }
    }
}
