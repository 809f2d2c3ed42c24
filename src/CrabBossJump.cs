/*
 * An animator state for the crab's jump. On entry it finds the nearby left wall and ceiling by
 * raycast, then moves the crab up and back down under gravity to its starting height. On landing
 * outside phase two, it drops a FallSpawn near that corner when fewer than two tracked boss spawns
 * remain.
 */
using UnityEngine;

public class CrabBossJump : StateMachineBehaviour
{
	Vector3 targetLocation1, targetLocation2;
	public GameObject fallSpawn;
	bool landed;
	public float spawnDelay;
	public float moveSpeed;
	public float jumpForce;
	public float gravity;
	public LayerMask collisionMask;
	float velocity;
	float baseY;
	Vector2 origin;
	
	// Use this for initialization
	override public void OnStateEnter(Animator animator, 
								AnimatorStateInfo stateInfo, 
								int layerIndex)
	{
		origin = new Vector2();
		// Both rays must hit within 2 units, or origin stays at zero.
		RaycastHit2D rayL = Physics2D.Raycast(animator.transform.position,
							Vector2.left, 2f, collisionMask);
		RaycastHit2D rayU = Physics2D.Raycast(animator.transform.position,
							Vector2.up, 2f, collisionMask);
		
		if (rayL.collider != null && rayU.collider != null) {
			origin.x = rayL.point.x;
			origin.y = rayU.point.y;
		}
	
		baseY = animator.transform.position.y;
		velocity = jumpForce;
		landed = false;
		
	}
	
	// Update is called once per frame
	override public void OnStateUpdate(Animator animator, 
									AnimatorStateInfo stateInfo, 
									int layerIndex)
	{
		if (!landed) {
			Vector3 pos = animator.gameObject.transform.position;
			pos.y += Time.deltaTime  * velocity;
			// Clamping at the starting height makes the fall end exactly there, so the equality
			// test below catches the landing.
			pos.y = Mathf.Clamp(pos.y, baseY, pos.y);
			velocity -= gravity * Time.deltaTime;
			
			animator.gameObject.transform.position = pos;
					
			if (pos.y == baseY) {
				landed = true;
				animator.SetTrigger("change");
				if (animator.GetBool("phase2")) {
					return;
				}
			if (Game.bossSpawnList == null) {
					Game.bossSpawnList = new System.Collections.Generic.List<GameObject>();
				}
				
				// Destroyed spawns compare equal to null, so they are pruned, walking backwards,
				// before the count.
				for (int i = Game.bossSpawnList.Count-1; i >=0; i--) {
					if (Game.bossSpawnList[i] == null){
						Game.bossSpawnList.RemoveAt(i);
					}
				}
				
				if (Game.bossSpawnList.Count < 2) { 
					Spawn(0f, animator.GetInteger("floor"));
				}
			}
		}
	}
	
	
	void Spawn(float delay, int floor) {
		int offsetX = Random.Range(3, 9);
		int offsetY = Random.Range(2, 6);
		GameObject temp = Instantiate(fallSpawn);
		FallSpawn tempScript = temp.GetComponent<FallSpawn>();
		tempScript.delay = delay;
		tempScript.floor = floor;
		
		// Integer Random.Range excludes its maximum, so the spawn lands 3 to 8 tiles right and 2
		// to 5 tiles down from the corner.
		temp.transform.position = new Vector3(origin.x + offsetX * Game.tileWidth, origin.y + offsetY * -Game.tileWidth, -10f);
	}
}
