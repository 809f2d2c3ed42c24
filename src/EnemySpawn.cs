/*
 * Records an enemy type with a spawn box and a floor, both of which Init sets to 0.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpawn : ScriptableObject {
	public EnemyType enemyType;
	public int spawnBox;
	public int floor;

	public void Init(EnemyType type)
	{
		enemyType = type;
		spawnBox = 0;
		floor = 0;
	}
}
