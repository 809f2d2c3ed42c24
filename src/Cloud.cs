/*
 * Drifts a cloud in a fixed direction and slows it once its travelled distance reaches a limit.
 * When KillBlocks is set, a block hit stops it. Init must run first, and each frame sets z from
 * the floor's global depth.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public LayerMask collisionMask;
	Vector2 dir;
	float speed;
	float maxDistance;
	float distance;
	Vector3 myTransform;
	Animator ani;
	
	bool killBlocks;
	public int floor;
	
	public void Init(Vector2 Direction, float Speed, float MaxDistance, bool KillBlocks, int Floor) {
		ani = GetComponent<Animator>();
		dir = Direction;
		speed = Speed;
		maxDistance = MaxDistance;
		killBlocks = KillBlocks;
		floor =Floor;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		myTransform = transform.position;
		
		float x = dir.x * Time.deltaTime * speed;
		float y = dir.y * Time.deltaTime * speed;
		distance += Mathf.Sqrt(x * x + y * y);
		
		// This runs every frame past the limit, so speed decays geometrically: 1, 0.75, 0.5625 and
		// onward.
		if (distance >= maxDistance) {
			ani.SetTrigger("change");
			speed *= 0.75f;
		}
		
		myTransform.x += x;
		myTransform.y += y;
		
		if(killBlocks) 
		if (Game.IsHitBlock(transform.position, collisionMask, 0.1f, 0.1f)) {
			Debug.Log("Hit");
			ani.SetTrigger("change");
			speed = 0f;
			transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
		}
		
		
		myTransform.z = Game.GetGobalDepth(myTransform, floor);
		transform.position = myTransform;
	}
}
