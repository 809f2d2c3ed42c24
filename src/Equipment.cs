using UnityEngine;

/// <summary>
/// Saved as an int, so members keep their numbers: append new ones, never reorder.
/// </summary>
public enum Equipment { Crossbow, Block, Bomb }
