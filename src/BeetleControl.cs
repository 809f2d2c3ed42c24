using UnityEngine;

/// <summary>
/// The remote beetle. While it is out the player stands still and pays for it in magic
/// (PlayerControl.GameStateRun), and the beetle takes the movement input, stopping at walls. An item
/// button calls it back.
/// </summary>
public class BeetleControl : MonoBehaviour
{
    public float speed = 0.6f;
    public LayerMask collisionMask;

    int floor;
    Vector3 myTransform;
    Animator ani;

    public void Init(int Floor, Vector3 pos, Vector2 dir)
    {
        floor = Floor;
        ani = GetComponent<Animator>();
        Face(dir);
        myTransform = pos;
        myTransform.z = Game.GetGobalDepth(myTransform, floor);
        transform.position = myTransform;
    }

    void Update()
    {
        if (Game.gameState != GameState.Play)
        {
            return;
        }

        if (Input.GetButtonDown("Item") || Input.GetButtonDown("Item2"))
        {
            Game.player.RecallBeetle();
            return;
        }

        Vector2 dir = Vector2.zero;
        if (MyInput.GetRight())
            dir = Vector2.right;
        else if (MyInput.GetLeft())
            dir = Vector2.left;
        else if (MyInput.GetUp())
            dir = Vector2.up;
        else if (MyInput.GetDown())
            dir = Vector2.down;

        ani.SetBool("move", dir != Vector2.zero);
        if (dir == Vector2.zero)
        {
            return;
        }

        Face(dir);
        Vector3 next = myTransform + (Vector3)(dir * speed * Time.deltaTime);
        if (Game.IsLocationFree(next, collisionMask, true, 0.1f, 0.1f))
        {
            myTransform = next;
            myTransform.z = Game.GetGobalDepth(myTransform, floor);
            transform.position = myTransform;
        }
    }

    void Face(Vector2 dir)
    {
        ani.SetFloat("moveX", dir.x);
        ani.SetFloat("moveY", dir.y);
    }
}
