using UnityEngine;

public class BlockItem : MonoBehaviour
{
    public bool TryInit(int floor)
    {
        return false;
    }

    public void Despawn()
    {
    }
}
