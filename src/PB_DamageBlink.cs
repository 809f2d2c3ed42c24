/*
 * Animator state behaviour that makes the player's sprite blink while damaged, toggling its
 * visibility each time more than 0.1 seconds have passed, and restores it once the damage period
 * ends.
 */
using UnityEngine;

public class PB_DamageBlink : StateMachineBehaviour
{
    float blinkTime;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        blinkTime = 0;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Game.player.IsDamaged())
        {
            Game.player.UpdateDamageTimer();
            blinkTime += Time.deltaTime;
            if (blinkTime > .1f)
            {
                if (Game.player.sr.enabled == true)
                {
                    Game.player.sr.enabled = false;
                }
                else
                {
                    Game.player.sr.enabled = true;
                }
                blinkTime = 0;
            }

        }
        else
        {
            // This runs on every frame the state remains after the damage period is over.
            Game.player.EnemyCollision();
            Game.player.sr.enabled = true;
        }
    }
}
