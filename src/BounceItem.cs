using UnityEngine;

public class BounceItem : MonoBehaviour
{
    public void Init(Vector3 pos, Direction dir, bool red, int floor)
    {
    }
}
