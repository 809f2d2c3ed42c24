/*
 * An animator state that clears the facing parameters and waits a random time between minIdleTime
 * and maxIdleTime before triggering change.
 */
using UnityEngine;

public class CrabBossIdle : StateMachineBehaviour
{
	public float minIdleTime, maxIdleTime;
	float time;
	
	// Use this for initialization
	override public void OnStateEnter(Animator animator, 
								AnimatorStateInfo stateInfo, 
								int layerIndex)
	{
		time = Random.Range(minIdleTime, maxIdleTime);
		animator.SetFloat("posY", 0);
		animator.SetFloat("posX", 0);
	}
	
	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, 
									AnimatorStateInfo stateInfo, 
									int layerIndex)
	{
		// Change is set again every frame until the animator leaves the state.
		if (time <= 0)
		{
			animator.SetTrigger("change");
		}
		else
		{
			time -= Time.deltaTime;
		}
	}
}
