/*
 * Holds a tile's float position (x, y), integer indices i and j, a layer, and animation settings
 * that default to 8 frames at rate 8. GetCopy makes a separate instance through
 * ScriptableObject.CreateInstance and copies all seven fields into it, so changing the copy leaves
 * the original as it was.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTileData : ScriptableObject
{
	public float x;
	public float y;
	public int i;
	public int j;
	public int layer;
	
	public int frames = 8;
	public int frameRate = 8;
	
	
	public AnimatedTileData(float X, float Y, int I, int J)
	{
		x = X;
		y = Y;
		i = I; 
		j = J;
		layer = 0;
	}
	public AnimatedTileData(float X, float Y, int I, int J, int Layer)
	{
		x = X;
		y = Y;
		i = I; 
		j = J;
		layer = Layer;
	}
	
	public AnimatedTileData GetCopy()
	{
		AnimatedTileData copy = ScriptableObject.CreateInstance<AnimatedTileData>();
		copy.x = x;
		copy.y = y;
		copy.i = i;
		copy.j = j;
		copy.layer = layer;
		copy.frames = frames;
		copy.frameRate = frameRate;
		
		return copy;
	}
}
