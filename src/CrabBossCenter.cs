/*
 * An animator state that walks the crab at moveSpeed to a fixed point, feeds the animator a
 * four-way facing, and triggers change on arrival.
 */
using UnityEngine;

public class CrabBossCenter : StateMachineBehaviour
{
	Vector3 targetLocation;
	public float moveSpeed;
	
	// Use this for initialization
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		targetLocation = new Vector3(1.44f, -0.76f, 0f);
	}
	
	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Vector3 pos = animator.gameObject.transform.position;
		// Movement uses z 0 so the target, also at z 0, can be reached exactly. z is set to -10
		// again before the position is written.
		pos.z = 0;
		Vector3 newPos = Vector3.MoveTowards(pos, targetLocation, moveSpeed * Time.deltaTime);
		float diffX = newPos.x - pos.x;
		float diffY = newPos.y - pos.y;
		
		// The larger axis of this frame's step wins, so a step of (0.3, -0.1) gives posX 1 and
		// posY 0. Ties go to posY.
		if (Mathf.Abs(diffX) > Mathf.Abs(diffY)) {
			animator.SetFloat("posX", Mathf.Sign(diffX));
			animator.SetFloat("posY", 0);
		}else{
			animator.SetFloat("posY", Mathf.Sign(diffY));
			animator.SetFloat("posX", 0);
		}
		
		pos = newPos;
		
		if (pos == targetLocation) {
			animator.SetTrigger("change");
		}
		pos.z = -10;
		animator.gameObject.transform.position = pos;
	}
}
