/*
 * Three transit kinds numbered by order: Edge 0, OpenDoor 1, ClosedDoor 2.
 */
using UnityEngine;
using Cinemachine;

public enum TransitType {
    Edge,
    OpenDoor,
    ClosedDoor
}
