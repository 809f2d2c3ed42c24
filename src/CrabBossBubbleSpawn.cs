/*
 * An animator state that spawns spawnCount bubble enemies below the crab, one per delay, on the
 * animator's floor and marked as trap spawns. It triggers change one delay after the last one.
 */
using UnityEngine;


public class CrabBossBubbleSpawn : StateMachineBehaviour
{
	public GameObject bubblePref;
	public float delay;
	float time;
	public int spawnCount;
	int count;
	
	// Use this for initialization
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		time = delay;
		count = 0;
	}
	
	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (time <= 0) {
			count++;
			if (count <= spawnCount) {
				GameObject temp = Instantiate(bubblePref);
				temp.transform.position = new Vector3(animator.transform.position.x,animator.transform.position.y 
                        - 0.24f ,-11f);
				// Lifetime grows by 3 per bubble: 15, 18 and 21 for the first three.
				temp.GetComponent<TimedLife>().time = 12 + count * 3;
				temp.GetComponent<EnemyControl>().floor = animator.GetInteger("floor");
				temp.GetComponent<EnemyControl>().trapSpawn = true;
			}else{
				animator.SetTrigger("change");
			}
			
			time = delay;
			
		}else{
			time -= Time.deltaTime;
		}
	}
}
