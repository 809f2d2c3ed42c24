/*
 * Scripts the player's walk and the camera pan between rooms as a state machine advanced once per
 * call. InitEvent resets it and sets the game to Transit, and Run is then called repeatedly. Run
 * goes through three phases: a pre-walk of preTiles*16 calls without the camera, a 33-call main
 * phase that moves player and camera on every second call, and a post-walk set through SetTiles.
 * When the main phase is done and no post-walk remains, Run restores Play, destroys roomObjects
 * and locks the camera, and isFinished then returns true.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RoomTransit
{
    public Direction direction;

    public Room newRoom;
    public GameObject roomObjects;

    public int preTiles = 0;

    private float preTime = 0.0f;
    private float postTime = 0.0f;

    public float SetTiles
    {
        set
        {
            // Counts calls, 16 per tile. InitEvent zeroes postTime, so a value set before
            // InitEvent is lost.
            postTime = value * 16;
        }
    }

    private bool finished;

    private float currentTime;

    public float yShift;

    public void InitEvent()
    {
        finished = false;
        currentTime = 0;

        // Example: preTiles = 2 gives 32 pre-walk calls of 0.01 units each, 0.32 units in all.
        preTime = preTiles * 16;
        postTime = 0.0f;

        Game.gameState = GameState.Transit;
    }

    public void Run()
    {
        // Runs on every call, even after finishing, so the player keeps facing the transit
        // direction.
        Game.player.ChangeDirection(direction);

        if (!finished)
        {
            // currentTime passes 16 only after the main phase, so this also waits until any
            // post-walk has finished.
            if(currentTime > 16.0f && postTime <= 0)
            {
                Game.gameState = GameState.Play;
                finished = true;
                // roomObjects is destroyed only here, when the transit ends.
                GameObject.Destroy(roomObjects);
                Game.camera.LockCamera();
                Game.camera.snap = true;
                return;
            }

            if (preTime > 0.0f)
            {
                preTime--;

                //we are moving the player without animations
                if (direction == Direction.Right)
                {
                    Game.player.MovePlayer(new Vector3(0.01f, 0, 0), true);
                }
                else if (direction == Direction.Left)
                {
                    Game.player.MovePlayer(new Vector3(-0.01f, 0, 0), true);
                }
                else if (direction == Direction.Up)
                {
                    Game.player.MovePlayer(new Vector3(0, 0.01f, 0), true);
                }
                else if (direction == Direction.Down)
                {
                    Game.player.MovePlayer(new Vector3(0, -0.01f, 0), true);
                }
            }
            else if(currentTime <= 16.0f)
            {
                // Half steps make the main phase take 33 calls, from 0 up to 16.5. A move happens
                // only when the new value is whole (1 through 16), so there are 16 moves.
                currentTime += 0.5f;

                if ((currentTime % 1.0f) != 0)
                {
                    return;
                }

                //we are moving the player with animations
                if (direction == Direction.Right)
                {
                    Game.player.MovePlayer(new Vector3(0.012f, 0, 0), true);
                    // Over 16 moves the camera pans 2.88 units sideways and yShift units
                    // vertically in total, while the player moves 0.192 units.
                    Game.camera.MoveCamera(Game.camera.transform.position + new Vector3(0.18f, yShift/16.0f, 0));
                }
                else if (direction == Direction.Left)
                {
                    Game.player.MovePlayer(new Vector3(-0.012f, 0, 0), true);
                    Game.camera.MoveCamera(Game.camera.transform.position + new Vector3(-0.18f, yShift/16.0f, 0));
                }
                else if (direction == Direction.Up)
                {
                    Game.player.MovePlayer(new Vector3(0, 0.02f, 0), true);
                    // Vertical transits ignore yShift: 16 moves pan the camera 2.24 units and move
                    // the player 0.32 units.
                    Game.camera.MoveCamera(Game.camera.transform.position + new Vector3(0, 0.14f, 0));
                }
                else if (direction == Direction.Down)
                {
                    Game.player.MovePlayer(new Vector3(0, -0.02f, 0), true);
                    Game.camera.MoveCamera(Game.camera.transform.position + new Vector3(0, -0.14f, 0));
                }

                // Runs after each animated move, so the player's position is snapped 16 times.
                Game.SnapTransformToPixels(Game.player.gameObject);
            }
            else if (postTime > 0.0f)
            {
                // Only reached once currentTime is above 16, so the post-walk always comes after
                // the main phase.
                postTime--;

                //we are moving the player without animations
                if (direction == Direction.Right)
                {
                    Game.player.MovePlayer(new Vector3(0.01f, 0, 0), true);
                }
                else if (direction == Direction.Left)
                {
                    Game.player.MovePlayer(new Vector3(-0.01f, 0, 0), true);
                }
                else if (direction == Direction.Up)
                {
                    Game.player.MovePlayer(new Vector3(0, 0.01f, 0), true);
                }
                else if (direction == Direction.Down)
                {
                    Game.player.MovePlayer(new Vector3(0, -0.01f, 0), true);
                }
            }
        }
    }

    public bool isFinished()
    {
        return finished;
    }
}
