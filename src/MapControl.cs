using UnityEngine;

public class MapControl : MonoBehaviour
{
    public void Init(AudioClip cursorMove, AudioClip cursorSet)
    {
    }

    public void RunMenu()
    {
    }

    public void OpenChest(Room room)
    {
    }

    public void ResetMapFlash()
    {
    }

    public void UpdateMap()
    {
    }
}
