/*
 * Event data for a path: two speeds, an optional switch link, a list of Vector2 nodes, and looping
 * that is on by default.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PathData : EventData
{
    public EventData eventData;
	
	public float speed;
	public float speed2;
	
	public bool useSwitch;
	public SwitchType switchType;
	public int index;

	public bool inverse;

	public List<Vector2> nodes = new List<Vector2>();
	public bool loop = true;
}
