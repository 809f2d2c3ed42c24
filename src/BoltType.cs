/*
 * Bolt variants; Normal, the zero value, is every field's default.
 */
using UnityEngine;

public enum BoltType { Normal, Poison, Slow }
