using UnityEngine;

/// <summary>
/// The kinds the drop table weighs. Drops are rolled from the enemy's EnemyType entry, so
/// EnemyControl.dropType is not read.
/// </summary>
public enum DropType { Bomb, Dart, Heart, Fruit }
