using UnityEngine;

/// <summary>
/// One member per enemy kind. The drop table names these members as strings, so renaming one
/// breaks its drop entry.
/// </summary>
public enum EnemyType { MudMaw, Trail, Pistil, Monova, Mushroom, Bubble }
