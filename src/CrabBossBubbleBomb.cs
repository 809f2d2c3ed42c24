/*
 * An animator state that throws three bubble bombs from just below the crab, one per delay, each
 * at a point near the player, then triggers change. The offsets are picked on entry, each within
 * 0.16 of the player on both axes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrabBossBubbleBomb : StateMachineBehaviour
{
	public GameObject bomb;
	public float delay;
	float time;
	List<Vector2> positions;
	
	// Use this for initialization
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		time = delay;
		positions = new List<Vector2>();
		for (int i = 0; i < 3; i++) {
			float x = Random.Range(-0.16f,0.16f);
			float y = Random.Range(-0.16f,0.16f);
			positions.Add(new Vector2(x, y));
		}
	}
	
	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (time <= 0) {
            if (positions.Count > 0)
            {
				BubbleBomb temp = Instantiate(bomb).GetComponent<BubbleBomb>();
				temp.transform.position = new Vector3(animator.transform.position.x,animator.transform.position.y 
                        - 0.32f ,-11f);
				
                // The player's position is read at each throw, so each bomb aims at where the
                // player is at that moment. The floor comes from the animator.
                temp.Init(new Vector2(positions[0].x + 
                    Game.player.transform.position.x, positions[0].y + Game.player.transform.position.y), 
                    animator.GetInteger("floor"));
				positions.RemoveAt(0);
				time = delay;
			}else{
				// Change is set again after every delay until the animator leaves the state.
				animator.SetTrigger("change");
			}
		}else{
			time -= Time.deltaTime;
		}
	}
}
