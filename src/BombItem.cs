using UnityEngine;

public class BombItem : MonoBehaviour
{
    public int floor;
}
