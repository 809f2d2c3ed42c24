using UnityEngine;

public class EyeBeam : MonoBehaviour
{
    public Vector2 direction;
    public int floor;
}
