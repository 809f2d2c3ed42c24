/*
 * Stores one layer of a tile map: a fixed-size array of TilePos slots, lists of special and
 * animated tile data, and an offset. Init must run before the tile accessors, which ignore or
 * return null for out-of-range indices. Special tiles are kept sorted by position as they are
 * added. getCopy builds an independent layer through the same setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TileLayer : ScriptableObject {
	[SerializeField]
	TilePos[] tiles;
	
	[SerializeField]
	List<SpecialTileData> specialTileList;
	[SerializeField]
	List<AnimatedTileData> animatedTileList;
	
	[SerializeField]
	int offsetX, offsetY;
	
	public TileLayer() {
		 
	}
	
	public int OffsetX {
		get{
			return offsetX;
		}
		set {
			offsetX = value;
		}
	}
	
	public int OffsetY {
		get{
			return offsetY;
		}
		set {
			offsetY = value;
		}
	}
	
	/// <summary>
	/// A list that was never created counts as empty.
	/// </summary>
	public int SpecialListCount {
		get {
			if (specialTileList == null)
				return 0;
			return specialTileList.Count;
		}
	}
	
	public int AnimatedListCount {
		get {
			if (animatedTileList == null)
				return 0;
			return animatedTileList.Count;
		}
	}
	
	public void ClearList() {
		if (specialTileList != null)
			specialTileList.Clear();
	}
	
	public void AddSpecialTile(SpecialTileData tile) {
		// The first tile creates the list and needs no ordering.
		if (specialTileList == null) {
			specialTileList = new List<SpecialTileData>();
			specialTileList.Add(tile);
		}else{
			// Sort key: a row weighs 100 times a column, so tiles sort by y, then by x while x
			// stays under 100 tiles. At tile width 1, (2, 1) gives 0.0102 and (5, 0) gives 0.0005,
			// so (5, 0) comes first.
			float cur = (tile.x/Game.tileWidth)*0.0001f + (tile.y/Game.tileWidth)*0.01f;
			for (int i = 0; i < specialTileList.Count; i++){
				float listVal = (specialTileList[i].x/Game.tileWidth)*0.0001f + (specialTileList[i].y/Game.tileWidth)*0.01f;
				// Strict less-than places a tile after any existing tiles with an equal key.
				if (cur < listVal) {
					specialTileList.Insert(i, tile);
					return;
				}
			}
			specialTileList.Add(tile);
		}
	}
	
	public SpecialTileData GetSpecialTile(int index) {
		if (specialTileList == null) {
			return null;
		}
			
		if (index < 0 || index >= specialTileList.Count)
			return null;
		return specialTileList[index];
	}
	
	/// <summary>
	/// An out-of-range index, or a list that was never created, throws here.
	/// </summary>
	public void RemoveSpecialTile(int index) {
		specialTileList.RemoveAt(index);
	}
	
	public void AddAnimatedTile(AnimatedTileData tile) {
		if (animatedTileList == null)
			animatedTileList = new List<AnimatedTileData>();
		animatedTileList.Add(tile);
	}
	
	public AnimatedTileData GetAnimatedTile(int index) {
		if (animatedTileList == null)
			return null;
		
		if (index < 0 || index >= animatedTileList.Count)
			return null;
		return animatedTileList[index];
	}
	
	public void RemoveAnimatedTile(int index) {
		animatedTileList.RemoveAt(index);
	}
	
	public void Init(int size) {
		tiles = new TilePos[size];
		for(int i = 0; i < tiles.Length; i++) {
			// Every slot starts empty. SetTile creates a TilePos on the first write to a slot.
			tiles[i] = null;
		}
	}
	
	public TileLayer getCopy() {
		TileLayer newCopy = ScriptableObject.CreateInstance<TileLayer>();
		newCopy.Init(tiles.Length);
		
		for(int i = 0; i < tiles.Length; i++) {
			// Copying through SetTile gives the copy its own TilePos objects instead of sharing
			// the originals.
			newCopy.SetTile(tiles[i], i);
		}
		for( int i = 0; i < SpecialListCount; i++) {
			// Re-adding through AddSpecialTile keeps the copy in the same sorted order.
			newCopy.AddSpecialTile(specialTileList[i].GetCopy());
		}
		for( int i = 0; i < AnimatedListCount; i++) {
			newCopy.AddAnimatedTile(animatedTileList[i].GetCopy());
		}
		newCopy.OffsetX = offsetX;
		newCopy.OffsetY = offsetY;
		return newCopy;
	}
	
	public TilePos GetTile(int index) {
		if (index < 0 || index >= tiles.Length)
			return null;
		return tiles[index];
	}
	
	public void SetTile(TilePos pos, int index) {
		if (index < 0 || index >= tiles.Length)
			return;
		// A null clears the slot. Otherwise the values are copied into the slot's own TilePos,
		// which is created on first use.
		if (pos == null) {
			tiles[index] = null;
		 
		}else{
			if (tiles[index] == null)
				tiles[index] = ScriptableObject.CreateInstance<TilePos>();
			tiles[index].col = pos.col;
			tiles[index].row = pos.row;
		}
	}
	
	public void SetTile(int Row, int Col, int index) {
		if (index < 0 || index >= tiles.Length)
			return;
		if (tiles[index] == null)
			tiles[index] = ScriptableObject.CreateInstance<TilePos>();
		tiles[index].col = Col;
		tiles[index].row = Row;
	}

}
