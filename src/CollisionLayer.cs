/*
 * Stores one integer per cell in a flat collisionList, together with a floor level, a floor layer
 * that defaults to 1, and X and Y offsets, all exposed read-only. Init sizes the list and must run
 * before SetCollision or GetCollision, since both index it.
 */
using UnityEngine;

[System.Serializable]
public class CollisionLayer : ScriptableObject {
	public bool floorToggle;
	
	
	[SerializeField]
    private int[] collisionList;
    [SerializeField]
    private int floorLevel;
    [SerializeField]
    private int offsetX, offsetY;
    [SerializeField]
    private int floorLayer = 1;

    public int FloorLevel
    {
        get { return floorLevel;}
    }
    public int FloorLayer
    {
        get { return floorLayer; }
    }

    public int OffsetX
    {
        get { return offsetX; }
    }
    public int OffsetY
    {
        get { return offsetY; }
    }

    public void Init(int size)
    {
        collisionList = new int[size];
    }

    /// <summary>
    /// Indices out of range are ignored.
    /// </summary>
    public void SetCollision(int index, int value)
    {
        if(index < 0 || index >= collisionList.Length)
        {
            return;
        }
        collisionList[index] = value;
    }
    
    /// <summary>
    /// Indices out of range read as 0, so a cell past the edge counts the same as a cell holding 0.
    /// </summary>
    public int GetCollision(int index)
    {
        if (index < 0 || index >= collisionList.Length)
        {
            return 0;
        }
        return collisionList[index];
    }
}
