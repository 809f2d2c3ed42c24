using UnityEngine;

/// <summary>
/// Stands in for an animation curve on a box's enabled flag: child's box (the object's own with
/// child -1) is on only while the state plays.
/// </summary>
public class EnemyColliderCurve : StateMachineBehaviour
{
    public int child = -1;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Box(animator).enabled = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Box(animator).enabled = false;
    }

    private BoxCollider2D Box(Animator animator)
    {
        Transform t = child < 0 ? animator.transform : animator.transform.GetChild(child);
        return t.GetComponent<BoxCollider2D>();
    }
}
