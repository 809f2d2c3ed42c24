/*
 * Four status ailments; None is zero and so is the default value.
 */
using UnityEngine;

public enum StatusAilment {
	None,
	Slow,
	Poison,
	Freeze
}
