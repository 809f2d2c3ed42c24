/*
 * Runs the player's knock-back step on every frame of this animator state.
 */
using UnityEngine;

public class PB_KnockBack : StateMachineBehaviour
{

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Game.player.KnockBack();
    }
}
