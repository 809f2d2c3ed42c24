using UnityEngine;

/// <summary>
/// Ends a room change into this room with a walk of tilesToMove tiles in directionMove, e.g. past
/// a door that closes behind the player. It applies only to a change that scrolls in
/// directionMove, and only when the room is clear (enemyClear) and its switch is on (useSwitch).
/// </summary>
public class SE_RoomEnter : MonoBehaviour
{
    public int floor;
    public Direction directionMove;
    public int tilesToMove;
    public bool enemyClear;
    public bool useSwitch;
    public SwitchType switchType;
    public int index;

    // The room is built by the change itself, so the change is still running at Start.
    void Start()
    {
        Vector3 position = transform.position;
        position.z = Game.GetFloorDepth(floor);
        transform.position = position;

        if (enemyClear && !Game.roomManager.isEnemyClear(Game.roomManager.currentRoom))
        {
            return;
        }
        if (useSwitch && !Game.CheckSwitch(switchType, index))
        {
            return;
        }
        Game.roomManager.EnterRoom(directionMove, tilesToMove);
    }
}
