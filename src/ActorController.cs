/*
 * Declares a four-member Direction enum and an internal class whose constructor does nothing.
 */
using UnityEngine;

public enum Direction { Up, Down, Left, Right }

internal class EmptyHelper {
    public EmptyHelper() {
    }
}
