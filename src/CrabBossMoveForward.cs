using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class <c>CrabBossMoveForward</c> is a StateMachineBehavior that moves the crab boss
/// one tile downwards
/// </summary>
public class CrabBossMoveForward : StateMachineBehaviour
{
    private Vector3 targetLocation;
    public float moveSpeed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The target is one tile (0.16) straight down, with z 0 so depth plays no part in the step
        // or the arrival check.
        targetLocation = new Vector3(animator.gameObject.transform.position.x, animator.gameObject.transform.position.y - Game.tileWidth, 0);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Vector3 newPosition = animator.gameObject.transform.position;
        // z is cleared before stepping because it holds last frame's depth. Depth is recomputed
        // after the move.
        newPosition.z = 0;
        newPosition = Vector3.MoveTowards(newPosition, targetLocation, moveSpeed * Time.deltaTime);
        if (newPosition == targetLocation)
        {
            // The trigger fires on arrival. Updates keep running until the animator leaves the
            // state.
            animator.SetTrigger("change");
        }
        newPosition.z = Game.GetGobalDepth(newPosition, animator.GetInteger("floor"));
        animator.gameObject.transform.position = newPosition;
    }
}
