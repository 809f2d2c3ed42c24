/*
 * Three projectile kinds, with None first so an unset field defaults to it.
 */
using UnityEngine;

public enum ProjectileType { None, Sight, Move }
