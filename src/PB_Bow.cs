/*
 * Animator state behaviour for drawing the bow: it counts time from state entry and plays
 * loadedSound once after chargeTime. When the item button is released, it fires once, either
 * charged or normally.
 */
using UnityEngine;

public class PB_Bow : StateMachineBehaviour
{
    public AudioClip loadedSound;
    bool fired;
    float timer;
    bool charged;
    public float chargeTime = 1f;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        fired = false;
        timer = 0;
        charged = false;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer += Time.deltaTime;

        if (timer >= chargeTime && charged == false)
        {
            charged = true;
            Game.sound.PlaySound(loadedSound);
        }

        string item = string.Empty;
        // The button depends on the crossbow's slot: Item when it is in the first slot, otherwise
        // Item2.
        if (Inventory.item1 == Equipment.Crossbow)
        {
            item = "Item";
        }
        else
        {
            item = "Item2";
        }
        // fired allows one shot per state entry, and OnStateEnter resets it.
        if (Input.GetButton(item) == false && fired == false)
        {
            fired = true;
            animator.SetTrigger("useItem");

            if (charged)
            {
                Game.player.CrossbowCharged();
                
                return;
            }

            Game.player.UseItem(4);
        }
    }
}
