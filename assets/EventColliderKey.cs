using UnityEngine;

/// <summary>
/// Stands for a clip key on the enabled flag of child 0's collider: the door clips switch the
/// blocking collider on as the door closes and off once it is open.
/// </summary>
public class EventColliderKey : StateMachineBehaviour
{
    public bool enable;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = enable;
    }
}
