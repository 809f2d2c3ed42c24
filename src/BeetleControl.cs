using UnityEngine;

public class BeetleControl : MonoBehaviour
{
    public void Init(int floor, Vector3 pos, Vector2 dir)
    {
    }
}
