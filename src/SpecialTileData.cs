/*
 * Holds a special tile's position x, y and indices i, j as an asset. GetCopy makes a separate
 * instance with the same four values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SpecialTileData : ScriptableObject {
	public float x;
	public float y;
	public int i;
	public int j;
		
	public SpecialTileData() {
		
	}
	
	public void Init(float X, float Y, int I, int J) {
		x = X;
		y = Y;
		i = I;
		j = J;
	}
	
	public SpecialTileData GetCopy() {
		SpecialTileData temp = ScriptableObject.CreateInstance<SpecialTileData>();
		temp.x = this.x;
		temp.y = this.y;
		temp.i = this.i;
		temp.j = this.j;
		return temp;
	}
}
