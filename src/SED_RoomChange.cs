/*
 * Event data holding a room direction and tile count.
 */
using UnityEngine;

public class SED_RoomChange : EventData
{
    public Direction roomDirection;
    public int tiles;
}
