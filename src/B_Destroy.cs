/*
 * Destroys the animator's whole game object on the state's update.
 */
using UnityEngine;

public class B_Destroy : StateMachineBehaviour {
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Destroy(animator.gameObject);
    }
}
