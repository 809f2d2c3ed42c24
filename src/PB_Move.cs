/*
 * Runs the player's per-frame state logic on every frame of this animator state.
 */
using UnityEngine;


public class PB_Move : StateMachineBehaviour
{
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Game.player.GameStateRun();
    }
}
