/*
 * Moves a bomb straight to a target point, then fires its hit trigger and explosion sound. Init
 * must run before Update because it sets the target, floor and animator. Depth tracks the ceiling
 * until AjustDepth sets fall.
 */
using UnityEngine;

public class BubbleBomb : MonoBehaviour
{
	public AudioClip[] spawnSound;
	public AudioClip explodeSound;
	
	Vector2 targetPosition;
	public float moveSpeed;
	Animator ani;
	bool hit = false;
	int floor;
	bool fall;
	
	public void Init(Vector2 target, int Floor) {
		float mag =	new Vector2(transform.position.x - target.x, 
						transform.position.y - target.y).magnitude;
		targetPosition = target;
		ani = GetComponent<Animator>();
		floor = Floor;
		// A zero distance counts as a hit at once, which also avoids dividing by zero below.
		if (mag == 0){
			hit = true;
			ani.SetTrigger("hit");
		}  else {
			// Animator speed is one over the travel time, so a one-second clip ends on arrival: 2
			// units at moveSpeed 1 gives speed 0.5.
			ani.speed = moveSpeed / mag;	
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		Game.sound.PlaySound(spawnSound[Random.Range(0, spawnSound.Length)]);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!hit){
			Vector2 temp = transform.position;
			temp = Vector2.MoveTowards(temp, targetPosition, moveSpeed * Time.deltaTime);
			if (temp == targetPosition){
				hit = true;
				ani.SetTrigger("hit");
				Game.sound.PlaySound(explodeSound);
			}
			
			if (!fall) {
				transform.position = new Vector3(temp.x, temp.y, Game.GetCeilingDepth(floor));
			}else{
				transform.position = new Vector3(temp.x, temp.y, Game.GetProjectileDepth(temp, floor));
			}
		}
	}
	
	void AjustDepth() {
		fall = true;
	}
}
