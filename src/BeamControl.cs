using UnityEngine;

public class BeamControl : MonoBehaviour
{
    public bool redirect;
    public Vector2 direction;
    public BeamType beamType;
    public int floor;
}
