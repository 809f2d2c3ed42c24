using UnityEngine;

public class EventScene : MonoBehaviour
{
    public void Interact(Direction dir)
    {
    }
}
