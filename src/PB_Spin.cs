/*
 * Animator state behaviour for the player's spin. Entering charges mpSpin magic, or cancels the
 * spin when magic is short. Each frame moves the player and keeps the spin only while Right is
 * held, and leaving applies the queued direction.
 */
using UnityEngine;


public class PB_Spin : StateMachineBehaviour
{
    
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (Game.player.curMagic >= Game.player.mpSpin) {
			Game.player.curMagic -= Game.player.mpSpin;
		} else {
			animator.SetBool ("spin", false);
		}
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (Game.gameState != GameState.Play) {
			animator.SetBool ("spin", false);
			return;
		}

		Game.player.HandleMove (0.5f);

		if (Input.GetButton ("Right")) {
			animator.SetBool ("spin", true);
		} else {
			animator.SetBool ("spin", false);
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Game.player.ApplyNextDirection ();
	}
}
