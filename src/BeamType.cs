using UnityEngine;

/// <summary>
/// Eye is the default: any beam that is neither Red nor Blue is the eye beam.
/// </summary>
public enum BeamType { Eye, Red, Blue }
