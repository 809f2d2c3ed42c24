/*
 * Moves a crossbow bolt each frame and removes it when it hits an enemy or a wall, or once it has
 * lived five seconds. The spawner sets Direction or DirectionNoRotate, may call LeftShot or
 * RightShot, and calls Init to start the animation and play the fire sound. Each frame, Update
 * probes for hits at the cached position before moving, then places the bolt at a z depth taken
 * from its floor.
 */
using  UnityEngine;

public  class  CrossbowBolt  :  MonoBehaviour  {
	
	
	public  LayerMask  enemyMask ; 
	public  AudioClip  fireSound ; 
	public  AudioClip  hitSound ; 
	public  int  floor ; 
	public  int  damage ; 
	public  float  speed ; 
	public  LayerMask  collisionMask ; 
	public  float  slowAmount ; 
	public  float  poisionAmount ; 
	public  float  effectDuration ; 
	private  bool  left ; 
	private  bool  right ; 
	public  float  depthTimer ; 
	public  float  rotation ; 
	public  BoltType  boltType ; 
	private  Vector3  myTransform ; 
	private  float  time = 0 ; 
	private  Vector2  direction = new Vector2(0, 1); 

	private  void  Start()  {
	}
	
	
	/// <summary>
	/// Poison and Slow each set their own animator flag. Any other type plays the Start state with
	/// neither flag set.
	/// </summary>
	public  void  Init()  {
		var  anim  =  GetComponent<Animator>(); 
		if  (boltType  ==  BoltType.Poison)  {
			anim.SetBool("poison", true ); 
		}
		else  if  (boltType  ==  BoltType.Slow)  {
			anim.SetBool("slow", true ); 
		} 
		anim.Play("Start"); 
		if  (fireSound  !=  null )  {
			Game.sound.PlaySound(fireSound ); 
		} 
	}
	private  void  Update()  {
		// The hit probes run before the move, so they test where the bolt was at the start of this
		// frame.
		myTransform  =  transform.position; 
		CheckEnemy(); 
		CheckWalls(); 
		// The age is checked before deltaTime is added, so the bolt is removed on the first frame
		// that begins at 5 seconds or later.
		if  (time  >=  5.0f)  {
			DestroyImmediate(gameObject ); 
			return ; 
		} 
		time  +=  Time.deltaTime; 
		float  trueSpeed  =  speed  *  Time.deltaTime; 
		// A side shot picks its case from the first matching test among x>0, x<0, y>0 and y<0. It
		// moves 0.75 of the step along the line of travel and 0.5 sideways. With speed 10 and
		// deltaTime 0.02, a left shot going (1,0) moves by (0.15, 0.1). A zero direction does not
		// move it.
		if  (left)  {
			if  (direction.x  >  0)  {
				myTransform  +=  new  Vector3(  trueSpeed  *  0.75f,  trueSpeed  *  0.5f,  0 ); 
			}
			else  if  (direction.x  <  0)  {
				myTransform  +=  new  Vector3( (-trueSpeed) * 0.75f , (-trueSpeed) * 0.5f , 0 ); 
			}
			else  if  (direction.y  >  0)  {
				myTransform  +=  new  Vector3((-0.5f) * trueSpeed, trueSpeed * 0.75f, 0 ); 
			}
			else  if  (direction.y  <  0)  {
				myTransform  +=  new  Vector3(0.5f * trueSpeed,  (-trueSpeed) * 0.75f,  0 ); 
			} 
		}
		else  if  (right)  {
			if  (direction.x  >  0)  {
				myTransform  +=  new  Vector3(  trueSpeed  *  0.75f,  (-trueSpeed)  *  0.5f,  0 ); 
			}
			else  if  (direction.x  <  0)  {
				myTransform  +=  new  Vector3( (-trueSpeed) * 0.75f , trueSpeed * 0.5f , 0 ); 
			}
			else  if  (direction.y  >  0)  {
				myTransform  +=  new  Vector3(0.5f * trueSpeed, trueSpeed * 0.75f, 0 ); 
			}
			else  if  (direction.y  <  0)  {
				myTransform  +=  new  Vector3((-0.5f) * trueSpeed,  (-trueSpeed) * 0.75f,  0 ); 
			} 
		}
		else  {
			// A straight shot scales the step by direction itself, so a vector that is not
			// normalized changes the speed.
			myTransform  +=  new  Vector3(trueSpeed * direction.x,  trueSpeed  *  direction.y,  0 ); 
		} 
		// While depthTimer is positive, z sits 0.1 below the floor depth.
		if  (depthTimer  >  0)  {
			depthTimer  -=  Time.deltaTime; 
			myTransform.z  =  Game.GetGobalDepth(myTransform, floor) - 0.1f; 
		}
		else  {
			myTransform.z  =  Game.GetGobalDepth(myTransform, floor); 
		} 
		transform.position  =  myTransform; 
	}
	public  void  LeftShot()  {
		left = true ; 
	}
	public  void  RightShot()  {
		right = true ; 
	}
	public  Vector2  Direction  
	{
		get { return direction; }
        // The setter does not normalize. The tests run in order, so a nonzero y overrides the
        // angle set from x.
        set {
			direction = value;
			if  (direction.x  >  0)  {
				transform.localEulerAngles  =  new  Vector3 (0, 0, 90 - rotation); 
			} 
			if  (direction.x  <  0)  {
				transform.localEulerAngles  =  new  Vector3 (0, 0, -90 - rotation); 
			} 
			if  (direction.y  >  0)  {
				transform.localEulerAngles  =  new  Vector3 (0, 0, 180 - rotation); 
			} 
			if  (direction.y  <  0)  {
				transform.localEulerAngles  =  new  Vector3 (0, 0, 0 - rotation); 
			} 
		}
	}
	public  Vector2  DirectionNoRotate  
	{
		// This stores the unit vector and leaves the sprite's rotation unchanged.
		set { 
			direction  =  value; 
			direction  =  direction.normalized; 
		}
	}
	public  void  CheckEnemy()  {
		float  bottom  =  myTransform.z - 1.0f; 
		float  top  =  myTransform.z + 1.0f; 
		// Casts a ray 0.02 long to the right, centred on the bolt. It only finds colliders whose z
		// lies within 1 of the bolt's depth.
		RaycastHit2D hit  =  Physics2D.Raycast(new  Vector2(myTransform.x - 0.01f, myTransform.y), new  Vector2(1,0), 0.02f, enemyMask, bottom, top ); 
		if  (hit ==  true  &&  hit.collider != null )  {
			Game.roomManager.CreateEffect (14, transform.position ); 
			// Destroy takes effect at the end of the frame, so the damage and sound below still
			// run.
			Destroy(gameObject ); 
			EnemyControl  enemy  =  hit.collider.gameObject.GetComponent<EnemyControl >(); 
			if  (enemy  !=  null )  {
				enemy.TakeDamage(direction, damage ,hit.point , true ); 
				if  (boltType  ==  BoltType.Poison)  {
					enemy.ApplyPoison(poisionAmount, effectDuration );
				}
				else  if  (boltType  ==  BoltType.Slow)  {
					enemy.ApplySlow(slowAmount, effectDuration ); 
				} 
			} 
			// A collider that has both components receives both calls.
			BossControl  boss  =  hit.collider.gameObject.GetComponent<BossControl >(); 
			if  (boss  !=  null )  {
				boss.TakeHit(damage ,  transform.position); 
			} 
			PlayHitSound(); 
			return ; 
		} 
	}
	public  void  CheckWalls()  {
		float  bottom  =  myTransform.z - 1.0f; 
		float  top  =  myTransform.z + 1.0f; 
		RaycastHit2D hit  =  Physics2D.Raycast(new  Vector2(myTransform.x - 0.01f, myTransform.y), new  Vector2(1,0), 0.02f, collisionMask, bottom, top ); 
		if  (hit ==  true  &&  hit.collider != null )  {
			Game.roomManager.CreateEffect (14, transform.position ); 
			Destroy(gameObject ); 
			PlayHitSound(); 
			return ; 
		} 
	}
	/// <summary>
	/// Plays nothing when no hitSound is assigned.
	/// </summary>
	public  void  PlayHitSound()  {
		if  (hitSound  !=  null )  {
			Game.sound.PlaySound(hitSound ); 
		} 
	}
}
