using UnityEngine;

/// <summary>
/// None takes the normal damage path.
/// </summary>
public enum ArmorType { None, Front, Shock }
