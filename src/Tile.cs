/*
 * An empty serializable ScriptableObject with no fields or behaviour.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Tile : ScriptableObject {
	public Tile() {
		
	}
}
