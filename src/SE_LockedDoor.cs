using UnityEngine;

/// <summary>
/// A door that a key of its dungeon opens. The player touching it uses one key, and the open
/// state is saved in (switchType, index), so the door stays open. Only dungeon 0 keeps keys
/// (Game.dungeon0Keys).
/// </summary>
public class SE_LockedDoor : MonoBehaviour
{
    public SwitchType switchType;
    public int index;
    public int floor;
    public int dungeonNumber;
    public LayerMask playerMask;
    public AudioClip openDoor;

    Animator ani;
    BoxCollider2D box;

    void Start()
    {
        Vector3 newPos = transform.position;
        newPos.z = Game.GetGobalDepth(newPos, floor);
        transform.position = newPos;

        ani = GetComponent<Animator>();
        box = transform.GetChild(0).GetComponent<BoxCollider2D>();
        SetOpen(Game.CheckSwitch(switchType, index));
    }

    void Update()
    {
        if (Game.gameState != GameState.Play || !box.enabled)
        {
            return;
        }
        if (dungeonNumber != 0 || Game.dungeon0Keys <= 0 || !Touched())
        {
            return;
        }
        Game.dungeon0Keys--;
        Game.UpdateSwitch(switchType, index, true);
        Game.sound.PlaySound(openDoor);
        SetOpen(true);
    }

    void SetOpen(bool open)
    {
        ani.SetBool("open", open);
        box.enabled = !open;
    }

    /// <summary>
    /// Four rays on a square 0.04 wider than the door's longer side find a player pressed against
    /// any side of it, however the door is turned.
    /// </summary>
    bool Touched()
    {
        float depth1 = transform.position.z - 1;
        float depth2 = transform.position.z + 1;
        float side = Mathf.Max(box.size.x, box.size.y) + 0.04f;
        Vector2 corner = (Vector2)box.transform.position - new Vector2(side / 2, side / 2);
        return Physics2D.Raycast(corner, Vector2.right, side, playerMask, depth1, depth2)
            || Physics2D.Raycast(corner, Vector2.up, side, playerMask, depth1, depth2)
            || Physics2D.Raycast(corner + new Vector2(0, side), Vector2.right, side, playerMask, depth1, depth2)
            || Physics2D.Raycast(corner + new Vector2(side, 0), Vector2.up, side, playerMask, depth1, depth2);
    }
}
