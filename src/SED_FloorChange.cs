/*
 * Event data holding only the floor number to change to.
 */
using UnityEngine;

public class SED_FloorChange : EventData
{
    public int newFloor;
}
