/*
 * Animator state behaviour for cape travel: while the game is in Play, it moves the player and
 * drains magic at mpCapeRun per second. It ends on an Item2 press or when magic runs out.
 */
using UnityEngine;

public class PB_Cape : StateMachineBehaviour
{
    
    bool exit;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        exit = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (exit) return;

        // Cape travel acts only while the game state is Play.
        if (Game.gameState != GameState.Play) return;

        Game.player.useCape = true;
        Game.player.HandleMove();
        // The drain is clamped at zero, so a frame that would drop magic below zero leaves it at
        // exactly 0.
        Game.player.curMagic -= Time.deltaTime * Game.player.mpCapeRun;
        if (Game.player.curMagic <= 0)
        {
            Game.player.curMagic = 0;
        }

        if (Input.GetButtonDown("Item2") ||  Game.player.curMagic <= 0)
        {
            // When IsLocationFree reports false for the player's position, the cape stays on and
            // the test repeats on the next frame.
            if (Game.IsLocationFree(Game.player.transform.position) == true)
            {
                animator.SetTrigger("useItem");
                Game.player.useCape = false;
                Game.player.SetDepth(true);
                // exit stops all further updates until the state is entered again.
                exit = true;
            }
        }
    }

}
