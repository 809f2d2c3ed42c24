using UnityEngine;

/// <summary>
/// Layer numbers of the game's objects. Collision values from room data map to the first five
/// (ColliderObject.valueLayers): 0 wall, 1 low wall (the cape passes), 2 deep water, 3 pit, 4 cape
/// block.
/// </summary>
public static class Layers
{
    public const int Default = 0;
    public const int Wall = 8;
    public const int LowWall = 9;
    public const int DeepWater = 10;
    public const int Pit = 11;
    public const int CapeBlock = 12;
    public const int DoorBlock = 13;
    public const int EnemyBlock = 14;
    public const int Player = 15;
    public const int Enemy = 16;
    public const int Boss = 17;
    public const int Switch = 18;
    public const int Item = 19;
    public const int Interact = 20;
    public const int Push = 21;
    public const int Platform = 22;
    public const int Damage = 23;
    public const int Block = 24;

    public static LayerMask Mask(params int[] layers)
    {
        int mask = 0;
        foreach (int layer in layers)
        {
            mask |= 1 << layer;
        }
        return mask;
    }
}
