/*
 * Abstract ScriptableObject base holding name, position, floor and facing (default Down) for every
 * event asset.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class EventData : ScriptableObject
{
    //generic stuff
    public string name;
    public Vector2 position;
    public int floor;
    public Direction direction = Direction.Down;
}
