/*
 * Event data holding a single bomb wall index.
 */
using UnityEngine;

public class SED_BombWall : EventData
{
    public int bombWallIndex;
}
