/*
 * Data asset pairing a boss prefab, spawn point, floor and indices with a remanent prefab.
 */
using UnityEngine;

[System.Serializable]
public class BossSpawn : ScriptableObject {
    public GameObject BossPref;
    public Vector2 spawnPosition;
    public int bossIndex;
    public int floor;
    public GameObject remanentPref;
    public int remanentIndex;
}
