/*
 * Runs a two-phase crab boss whose movement lives in animator states, so most per-frame work
 * happens in LateUpdate: the phase-two room switch cycle, hit flash, invincibility, health tint
 * and death. TakeHit and ShockCrab only change health and timers, which LateUpdate uses on the
 * next frame. Start copies the floor into the animator, where the state behaviours read it. In
 * phase two, LateUpdate keeps at most one of room switches 1 to 4 lit.
 */
using UnityEngine;

public class CrabBoss : BossControl{
	#region Behaviour Methods
	void Start () {
		health = maxHealth;
		sr = GetComponent<SpriteRenderer>();
		
		damagePlayer = transform.GetChild(0).GetComponent<DamagePlayer>();
		ani = GetComponent<Animator>();
		// The jump, bubble and bomb state behaviours read this animator integer as their floor.
		ani.SetInteger("floor", floor);
		sr.material.SetFloat("_SelfIllum", 0.54f);
		Vector3 temp = transform.position;
		temp.z = Game.GetGobalDepth(temp, floor);
		transform.position = temp;
	}
	
	void Update () {
		
		
	}
	#endregion
	

	/// <summary>
	/// Damage taken here skips the invincibility and death checks that TakeHit makes.
	/// </summary>
	public void ShockCrab(float damage) {
		health -= damage;
		ani.SetBool("shock", true);
		ani.SetBool("stun", true);
		cShockTime = shockTime;
		shocked = true;
		PlayShockSound();
	}
	
	void LateUpdate() {
		if (phase2) {
			// While the shock lasts, all four switches stay off and the stun timer is held full.
			// Stun therefore runs stunTime after the shock ends: 5 plus 5 seconds with the
			// defaults.
			if (cShockTime > 0) {
				cShockTime -= Time.deltaTime;
				cStunTime = stunTime;
				Game.UpdateSwitch(SwitchType.Room, 1, false);
				Game.UpdateSwitch(SwitchType.Room, 2, false);
				Game.UpdateSwitch(SwitchType.Room, 3, false);
				Game.UpdateSwitch(SwitchType.Room, 4, false);
			}else if (cStunTime > 0) {
				// Index 0 and -1 both mean no loop is playing. The shock loop stops once the shock
				// part is over.
				if (shockSoundIndex > 0) {
					Game.sound.StopLongSound(shockSoundIndex);
					shockSoundIndex = -1;
				}
				
				ani.SetBool("shock", false);
				cStunTime -= Time.deltaTime;
			}else if (shocked && health > 0) {
				if (shockSoundIndex > 0) {
					Game.sound.StopLongSound(shockSoundIndex);
					shockSoundIndex = -1;
				}
				
				ani.SetBool("shock", false);
				ani.SetBool("stun", false);
				// When the crab comes out of stun alive, the cycle moves to the next switch.
				// Clamping holds it at 4 after the last one: 1, 2, 3, 4, 4.
				currentSwitchIndex = Mathf.Clamp(currentSwitchIndex + 1, 0, 4);
				shocked = false;
				if (currentSwitchIndex > 0) {
					Game.UpdateSwitch(SwitchType.Room, 1, false);
					Game.UpdateSwitch(SwitchType.Room, 2, false);
					Game.UpdateSwitch(SwitchType.Room, 3, false);
					Game.UpdateSwitch(SwitchType.Room, 4, false);
					Game.UpdateSwitch(SwitchType.Room, currentSwitchIndex, true);
				}
			}else if (health > 0) {
				Game.UpdateSwitch(SwitchType.Room, 1, false);
				Game.UpdateSwitch(SwitchType.Room, 2, false);
				Game.UpdateSwitch(SwitchType.Room, 3, false);
				Game.UpdateSwitch(SwitchType.Room, 4, false);
				Game.UpdateSwitch(SwitchType.Room, currentSwitchIndex, true);
			} else {
				Game.UpdateSwitch(SwitchType.Room, 1, false);
				Game.UpdateSwitch(SwitchType.Room, 2, false);
				Game.UpdateSwitch(SwitchType.Room, 3, false);
				Game.UpdateSwitch(SwitchType.Room, 4, false);
			}
		}
		
		sr.material.SetColor("_Color",sr.color);
		// TakeHit starts a 0.05 second flash. FlashAmount is cleared once, on the first frame
		// after the flash runs out.
		if (flashTimer > 0) {
			flashHit = true;
			sr.material.SetFloat("_FlashAmount", 1f);
			flashTimer -= Time.deltaTime;
		}else if (flashHit) {
			flashHit = false;
			sr.material.SetFloat("_FlashAmount", 0);
		}
		
		// Contact damage comes back only after invincibility has run out.
		if (currentInvicible > 0) {
			currentInvicible -= Time.deltaTime;
		}else {
			if (!flashHit) {
				sr.material.SetFloat("_FlashAmount", 0f);
			}
			damagePlayer.enabled = true;
		}
		
		
		// Death is detected once. After that, the tint and phase check no longer run.
		if (dead) return;
		if (health <= 0) {
			dead = true;
			ani.SetBool("death", true);	
			sr.color = Color.white;
			transform.GetChild(3).GetComponent<SpriteRenderer>().material.SetColor("_Color", sr.color);
			Game.UpdateSwitch(SwitchType.Room, 1, false);
			Game.UpdateSwitch(SwitchType.Room, 2, false);
			Game.UpdateSwitch(SwitchType.Room, 3, false);
			Game.UpdateSwitch(SwitchType.Room, 4, false);
			Game.UpdateSwitch(SwitchType.Room, 6, false);
			return;
 		} else {
			// The tint fades green and blue to half at zero health: full health gives 1 and half
			// health gives 0.75. Animator speed rises the same way, so half health with multiplier
			// 1 gives 1.5.
			float newG = 1 - (1 - health / maxHealth) / 2;
			
			sr.color = new Color(1, newG, newG);
			ani.SetFloat("speed", 1.0f + speedMultipler * (1-health/maxHealth));
		}
		
		// Phase two begins once, on the first frame health is at or below phaseHealth. The
		// animator's phase2 bool then stops jump landings from spawning.
		if (health <= phaseHealth && !phase2) {
			ani.SetTrigger("cutscene");
			phase2 = true;
			ani.SetBool("phase2", true);
			transform.GetChild(3).GetComponent<SpriteRenderer>().material.SetColor("_Color", sr.color);
		}
	}
	
	public override void TakeHit (int damage, Vector2 hitPos) {
		// Hits during invincibility or after death are ignored. Otherwise contact damage stays off
		// until the currentInvicible set here runs out in LateUpdate.
		if (currentInvicible > 0 || health <= 0) return;
		Game.sound.PlaySound(hitSounds[Random.Range(0, hitSounds.Length)]);
		damagePlayer.enabled = false;
		health -= damage;
		currentInvicible = invincibleTime;
		flashTimer = 0.05f;
	
		sr.material.SetFloat("_FlashAmount", 1f);
	}
	
	public void SpawnShockWaveLeft() {
		// Shockwaves spawn below the crab and to one side, at one unit less z, on the crab's
		// floor.
		Vector3 pos = transform.position + new Vector3(-0.14f, -0.4f, -1f);
		ShockWaveEmitter emitter = Instantiate(shockwaveLeft).GetComponent<ShockWaveEmitter>();
		emitter.transform.position = pos;
		emitter.floor = floor;
	}
	
	public void SpawnShockWaveRight() {
		Vector3 pos = transform.position + new Vector3(0.14f, -0.4f, -1f);
		ShockWaveEmitter emitter = Instantiate(shockwaveRight).GetComponent<ShockWaveEmitter>();
		emitter.transform.position = pos;
	emitter.floor = floor;
	}
	
	public void SpawnShockWaveJump() {
		Vector3 pos = transform.position + new Vector3(0, 0, -1f);
		ShockWaveEmitter emitter = Instantiate(shockwaveJump).GetComponent<ShockWaveEmitter>();
		emitter.transform.position = pos;
		emitter.floor = floor;
	}
	
	
	#region Sound Methods

	public void PlayWalkSound() {
		Game.sound.PlaySound(walkSounds[Random.Range(0, walkSounds.Length)]);
	}
	
	public void PlayJumpChargeSound() {
		Game.sound.PlaySound(jumpChargeSound);
	}
	
	public void PlayJumpSound() {
		Game.sound.PlaySound(jumpSound);
	}
	
	public void PlayJumpLandSound() {
		Game.sound.PlaySound(jumpLandSound);
	}
	
	public void PlayHitSound() {
		Game.sound.PlaySound(hitSounds[Random.Range(0, hitSounds.Length)]);
		Game.sound.PlaySound(defaultHitSound[Random.Range(0, defaultHitSound.Length)]);
	}
	
	public void PlayClawSwipeSound() {
		Game.sound.PlaySound(clawSwipeSound);
	}
	
	public void PlayShockChargeSound() {
		Game.sound.PlaySound(shockChargeSound[Random.Range(0, shockChargeSound.Length)]);
	}
	
	public void PlayShockImpactSound() {
		Game.sound.PlaySound(shockImpactSound);
	}
	
	/// <summary>
	/// Indexes past the end of the array play nothing.
	/// </summary>
	public void PlayWakeSound(int index) {
		if (index < wakeSounds.Length)
			Game.sound.PlaySound(wakeSounds[index]);
	}
	
	public void PlayDeathSound(int index) {
		if (index < deathSounds.Length)
			Game.sound.PlaySound(deathSounds[index]);
	}
	
	public void ShakeCamera() {
		Game.camera.StartShake(0.5f, 0.04f, 1f);
	}

	#endregion
	
	/// <summary>
	/// Lights room switch 1 and starts the phase-two switch cycle from it.
	/// </summary>
	public void StartNodes() {
		Debug.Log("Start Nodes");
		Game.UpdateSwitch(SwitchType.Room, 1, true);
		currentSwitchIndex = 1;
	}
	
	
	
	/// <summary>
	/// Stops the shock loop, clears room switches 1 to 4 and 10, sets this boss's switch, and destroys
	/// every object tagged BossSpawn.
	/// </summary>
	public void HandleDeath() {
		if (shockSoundIndex > 0) {
			Game.sound.StopLongSound(shockSoundIndex);
			shockSoundIndex = -1;
		}
		
		Game.UpdateSwitch(SwitchType.Room, 1, false);
		Game.UpdateSwitch(SwitchType.Room, 2, false);
		Game.UpdateSwitch(SwitchType.Room, 3, false);
		Game.UpdateSwitch(SwitchType.Room, 4, false);
		Game.UpdateSwitch(SwitchType.Boss, bossSwitchIndex, true);
		Game.UpdateSwitch(SwitchType.Room, 10, false);
		
		Game.sound.RollOffBGM();
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("BossSpawn");
		for (int i = 0; i < spawns.Length; i++) {
			Destroy(spawns[i]);
		}
	}
	
	public void ResumeBGM() {
		Game.sound.PlayDungeonSong();
	}
	
	public void LockCamera() {
		Game.camera.LockCamera();
	}
	
	public void StartInvincible() {
		// 100 seconds holds invincibility until StopInvincible clears it.
		currentInvicible = 100;
	}
	public void StopInvincible() {
		currentInvicible = 0;
	}
	
	public void SpawnRemenant() {
		// The remnant is parented to the current room's object container, and its position is
		// recorded under remenantIndex.
		GameObject remnant = Instantiate(remenantPref);
		remnant.transform.position = transform.position;
		remnant.transform.parent = Game.roomManager.currentRoom.roomObjects.transform;
		Game.SetRemenantPosition(remenantIndex, transform.position);
		Game.UpdateSwitch(SwitchType.Boss, bossSwitchIndex, true);
	}
	
	/// <summary>
	/// A dying crab destroyed with the room the player left, before its death events have run,
	/// still ends the fight: its switch, its remnant's position and the dungeon song.
	/// </summary>
	private void OnDestroy() {
		if (dead) {
			Game.SetRemenantPosition(remenantIndex, transform.position);
			Game.UpdateSwitch(SwitchType.Boss, bossSwitchIndex, true);
			ResumeBGM();
		}
	}
	
	void PlayShockSound() {
		// Only one shock loop plays at a time. Its handle is kept so it can be stopped later.
		if (shockSoundIndex <= 0)
			shockSoundIndex = Game.sound.PlayLongSound(shockSound);
	}
	
	
	
	private DamagePlayer damagePlayer;
	
	private Animator ani;
	public float shockTime = 5f;
	public float stunTime = 5f;
	public float speedMultipler = 1f;
	public GameObject shockwaveLeft, shockwaveRight, shockwaveJump;
	public AudioClip[] walkSounds;
	public AudioClip jumpChargeSound;
	public AudioClip jumpSound;
	public AudioClip jumpLandSound;
	public AudioClip[] hitSounds;
	public AudioClip clawSwipeSound;
	public AudioClip[] shockChargeSound;
	public AudioClip shockImpactSound;
	public AudioClip[] defaultHitSound;
	public AudioClip[] wakeSounds;
	public AudioClip[] deathSounds;
	public AudioClip shockSound;
	/// <summary>
	/// -1 means no shock loop is playing. The stop checks only look for a value above 0.
	/// </summary>
	private int shockSoundIndex = -1;
	
	bool phase2;
	public int phaseHealth;
	
	private SpriteRenderer sr;
	public float flashAmount = 0.2f;
	public float invincibleTime = 0.5f;
	
	/// <summary>
	/// The room switch, 1 to 4, that is lit in phase two. It stays 0 until StartNodes runs.
	/// </summary>
	private int currentSwitchIndex = 0;
	
	float cStunTime, cShockTime;
	bool shocked;
	bool dead;
	
	float flashTimer;
	bool flashHit, flashOn;
	float blinkTime;
	/// <summary>
	/// Seconds of invincibility left. TakeHit and the Start and Stop methods set it, and LateUpdate
	/// counts it down.
	/// </summary>
	float currentInvicible;
	
	public GameObject remenantPref;
	public int remenantIndex;
	
	
}
