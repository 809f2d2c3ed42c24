/*
 * Event data giving a move direction, a tile count, an enemy-clear flag and an optional switch.
 */
using UnityEngine;

public class SED_RoomEnter : EventData
{
    public Direction directionMove;
    public int tilesToMove;

    public bool enemyClear;

    public bool useSwitch;
    public SwitchType switchType;
    public int index;
}
