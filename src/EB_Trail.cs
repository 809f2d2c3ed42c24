/*
 * Walks tile by tile and drops a debuff object at its own position, with the floor depth as z,
 * each time it finishes a tile. When halfTile is set, it also drops one early in each tile.
 */
using UnityEngine;

public class EB_Trail : EnemyBehavior
{
    public bool halfTile;
    public GameObject debuffObj;

    public float turn = 0.5f;

    public float homing = 0.75f;

    private float pos;
    private EnemyControl e;

    /// <summary>
    /// Makes sure the early drop happens only once per tile; it is cleared when the tile ends.
    /// </summary>
    private bool useHalf;
    public override void Init(EnemyControl E)
    {
        e = E;
        e.ChooseDirection(homing, turn);
    }

    public override void Run()
    {
        if (pos < Game.tileWidth)
        {
            e.Move(ref pos, Game.tileWidth);
            // The early drop happens once pos passes the fixed 0.08 mark, not at half of
            // Game.tileWidth.
            if (pos >= 0.08f && halfTile)
            {
                if(!useHalf)
                {
                    GameObject deb = Instantiate(debuffObj);
                    deb.transform.position = new Vector3(transform.position.x, 
                        transform.position.y, Game.GetFloorDepth(e.floor));
                    useHalf = true;
                }
                
            }
            if (pos >= Game.tileWidth)
            {
                useHalf = false;
                // A drop at the tile's end always happens, whether or not halfTile is set.
                GameObject deb = Instantiate(debuffObj);
                deb.transform.position = new Vector3(transform.position.x,
                    transform.position.y, Game.GetFloorDepth(e.floor));
                pos = 0;
                e.ChooseDirection(homing, turn);
            }
        }
    }
}
