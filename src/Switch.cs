/*
 * Declares SwitchType with six members and SwitchEvent with five, both numbered from zero.
 */
using UnityEngine;
using UnityEngine.Events;

public enum SwitchType { Global, Area, Room, Item, BombWall, Boss }

public enum SwitchEvent { Damage, LargeBeam, SmallBeam, Lightning, EnemyClear }
