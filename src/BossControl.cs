/*
 * Abstract base for bosses: it holds health, floor and switch index, and subclasses implement
 * TakeHit.
 */
using UnityEngine;

public abstract class BossControl : MonoBehaviour{
	[HideInInspector]
	public float health;
	public int bossSwitchIndex;
	public float maxHealth;
	public int floor;
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public abstract void TakeHit (int damage, Vector2 hitPos);
}
