/*
 * Declares ProjectDirection, a plain enum of Front, Horizontal and Vertical.
 */
using UnityEngine;

public enum ProjectDirection { Front, Horizontal, Vertical }
