using UnityEngine;

public class ItemMenu : MonoBehaviour
{
    public void Init(AudioClip cursorMove, AudioClip cursorSet)
    {
    }

    public void RunMenu()
    {
    }

    public bool PlateOpen()
    {
        return false;
    }

    public void OpenItemPlate(ItemType type)
    {
    }
}
