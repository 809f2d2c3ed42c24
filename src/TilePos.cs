/*
 * A row and column pair stored as an asset, both 1 by default. GetCopy returns a new instance with
 * the same values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TilePos : ScriptableObject{
	public int row = 1;
	public int col = 1;
		
	public TilePos() {
		
	}
	
	public TilePos GetCopy() {
		TilePos res = ScriptableObject.CreateInstance<TilePos>(); 
		res.row = row;
		res.col = col;
		
		return res;
	}
	
	public void SetPos(int Row, int Col) {
		row = Row;
		col = Col;
	}
}
