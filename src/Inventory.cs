using UnityEngine;

/// <summary>
/// What the player carries. Save.cs copies it to and from SaveData.
/// </summary>
public static class Inventory
{
    public static int boltCount;
    public static int bombCount;
    public static bool hasBeetle;
    public static bool hasManafestor;
    public static Equipment item1 = Equipment.Crossbow;
    public static Equipment item2 = Equipment.Bomb;
}
