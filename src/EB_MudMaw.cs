/*
 * Walks tile by tile without stopping, choosing a new direction with the homing and turn weights
 * each time a full tile is covered.
 */
using UnityEngine;

public class EB_MudMaw : EnemyBehavior
{

    public float turn = 0.5f;

    public float homing = 0.75f;

    private float pos;
    private EnemyControl e;

    public override void Init(EnemyControl E)
    {
        e = E;
        e.ChooseDirection(homing, turn);
    }

    public override void Run()
    {
        if (pos < Game.tileWidth)
        {
            // e.Move advances pos toward Game.tileWidth. Reaching it finishes the tile.
            e.Move(ref pos, Game.tileWidth);
            if (pos >= Game.tileWidth)
            {
                pos = 0;
                e.ChooseDirection(homing, turn);
            }
        }
    }
}
