using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The jelly boss and its ring of JellyNodes, which turn about it. Phase 1: the body is armoured
/// and a hit wakes every node (FlashHit); a node opens once no hit has come for its delay. When
/// all are open, phase 2: the nodes charge and shield the body, which takes damage only while no
/// node is charged, so the nodes are discharged first by hitting them. At breakHealth, phase 3:
/// the nodes break loose and bounce, and every hit on the body counts. At zero health the boss
/// sets its boss switch and is removed with its nodes.
/// </summary>
public class MedusaBoss : BossControl {
	public GameObject nodePref;
	public int nodeCount = 4;
	/// <summary>
	/// Radians a second.
	/// </summary>
	public float spinSpeed = 1f;
	public float breakHealth;
	public float invincibleTime = 0.5f;
	public AudioClip[] hitSounds;

	private List<JellyNode> nodes = new List<JellyNode>();
	private int phase = 1;
	private float spin;
	private float currentInvicible;
	private float flashTimer;
	private bool flashHit;
	private SpriteRenderer sr;

	/// <summary>
	/// The nodes are made here, so their Start (which makes their sparks) runs before this boss's
	/// first Update turns them.
	/// </summary>
	void Awake () {
		for (int i = 0; i < nodeCount; i++) {
			JellyNode node = Instantiate(nodePref).GetComponent<JellyNode>();
			node.transform.parent = transform;
			node.Init(this);
			nodes.Add(node);
		}
	}

	void Start () {
		health = maxHealth;
		sr = GetComponent<SpriteRenderer>();
		Vector3 temp = transform.position;
		temp.z = Game.GetGobalDepth(temp, floor);
		transform.position = temp;
	}

	void Update () {
		if (flashTimer > 0) {
			flashHit = true;
			sr.material.SetFloat("_FlashAmount", 1f);
			flashTimer -= Time.deltaTime;
		} else if (flashHit) {
			flashHit = false;
			sr.material.SetFloat("_FlashAmount", 0f);
		}
		if (currentInvicible > 0) {
			currentInvicible -= Time.deltaTime;
		}

		if (phase == 1 && AllOpen()) {
			phase = 2;
			for (int i = 0; i < nodes.Count; i++) {
				nodes[i].StartPhase2();
			}
		}
		// Death breaks the nodes too, so no spark outlives the boss.
		if (phase < 3 && health <= Mathf.Max(breakHealth, 0)) {
			phase = 3;
			for (int i = 0; i < nodes.Count; i++) {
				nodes[i].StartBreak(NodeAngle(i));
			}
		}
		if (health <= 0) {
			Game.UpdateSwitch(SwitchType.Boss, bossSwitchIndex, true);
			Game.sound.PlayPoofSound();
			Game.sound.PlayDungeonSong();
			Destroy(gameObject);
			return;
		}

		// Broken nodes move on their own, and their sparks are gone, so only phases 1 and 2 turn
		// the ring. One turn is kept below 2π, as StartBreak removes only one.
		if (phase < 3) {
			spin += spinSpeed * Time.deltaTime;
			if (spin >= Mathf.PI * 2) {
				spin -= Mathf.PI * 2;
			}
			for (int i = 0; i < nodes.Count; i++) {
				nodes[i].Rotate(transform.position, NodeAngle(i));
			}
		}
	}

	private float NodeAngle(int i) {
		return spin + i * Mathf.PI * 2 / nodes.Count;
	}

	private bool AllOpen() {
		for (int i = 0; i < nodes.Count; i++) {
			if (!nodes[i].extend) {
				return false;
			}
		}
		return true;
	}

	private bool AnyCharged() {
		for (int i = 0; i < nodes.Count; i++) {
			if (nodes[i].charged) {
				return true;
			}
		}
		return false;
	}

	public override void TakeHit (int damage, Vector2 hitPos) {
		if (currentInvicible > 0 || health <= 0) return;
		if (phase == 1 || (phase == 2 && AnyCharged())) {
			Game.sound.PlayArmorHit();
			Game.roomManager.CreateEffect(5, new Vector3(hitPos.x, hitPos.y, transform.position.z - 0.01f));
			if (phase == 1) {
				for (int i = 0; i < nodes.Count; i++) {
					nodes[i].FlashHit();
				}
			}
			return;
		}
		Game.sound.PlaySound(hitSounds[Random.Range(0, hitSounds.Length)]);
		health -= damage;
		currentInvicible = invincibleTime;
		flashTimer = 0.05f;
		sr.material.SetFloat("_FlashAmount", 1f);
	}
}
