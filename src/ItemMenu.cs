using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item page. A cursor moves over the items the player has; "Item" or "Item2" puts the item
/// under the cursor on that button, and "Submit" opens its plate. Slots are numbered as
/// PlateControl's pages: 0 Dawnthorn, 8 Spreader, 16 Manifestor, 23 Bomb, 29 Crossbow.
/// </summary>
public class ItemMenu : MonoBehaviour
{
    private static readonly int[] slotIndex = { 0, 8, 16, 23, 29 };
    // Dawnthorn and Spreader have no Equipment, so only the slots from firstEquipSlot on can be
    // put on an item button.
    private static readonly Equipment[] slotEquipment = { Equipment.Block, Equipment.Bomb, Equipment.Crossbow };
    private const int firstEquipSlot = 2;
    private const int manifestorSlot = 2;

    public PlateControl plate;
    public Image cursor;
    // One image per slot, in slot order.
    public Image[] slotImages;
    public Image beetleImage;
    public Text keyText;
    public Text bombText;
    public Text boltText;

    private AudioClip cursorMove;
    private AudioClip cursorSet;
    private int slot;
    private bool axisUsed;

    /// <summary>
    /// Runs at menu start and on every opening, so the page shows what the player carries now.
    /// </summary>
    public void Init(AudioClip cursorMove, AudioClip cursorSet)
    {
        this.cursorMove = cursorMove;
        this.cursorSet = cursorSet;
        for (int i = 0; i < slotImages.Length; i++)
        {
            slotImages[i].enabled = HasSlot(i);
        }
        beetleImage.enabled = Inventory.hasBeetle;
        keyText.text = Game.dungeon0Keys.ToString();
        bombText.text = Inventory.bombCount.ToString();
        boltText.text = Inventory.boltCount.ToString();
        MoveCursor(slot);
    }

    public void RunMenu()
    {
        // An open plate takes the input until "Cancel" closes it.
        if (plate.isOpen)
        {
            plate.Run();
            return;
        }

        // One step per push, as in the pause menu; the stick must return to neutral first.
        if (!axisUsed && (MyInput.GetUp() || MyInput.GetLeft()))
        {
            axisUsed = true;
            Step(-1);
        }
        else if (!axisUsed && (MyInput.GetDown() || MyInput.GetRight()))
        {
            axisUsed = true;
            Step(1);
        }
        else if (MyInput.NoDirection())
        {
            axisUsed = false;
        }

        if (Input.GetButtonDown("Submit"))
        {
            Game.sound.PlaySound(cursorSet);
            OpenPlate();
        }
        else if (Input.GetButtonDown("Item"))
        {
            SetItem(ref Inventory.item1, ref Inventory.item2);
        }
        else if (Input.GetButtonDown("Item2"))
        {
            SetItem(ref Inventory.item2, ref Inventory.item1);
        }
    }

    public bool PlateOpen()
    {
        return plate.isOpen;
    }

    /// <summary>
    /// Moves the cursor to the item's slot and opens its plate. Item types without a plate are
    /// ignored.
    /// </summary>
    public void OpenItemPlate(ItemType type)
    {
        if (type != ItemType.ManifestorItem)
        {
            return;
        }
        MoveCursor(manifestorSlot);
        OpenPlate();
    }

    /// <summary>
    /// The Manifestor shows once its chest is opened; every other slot is carried from the start.
    /// </summary>
    private bool HasSlot(int i)
    {
        return i != manifestorSlot || Inventory.hasManafestor;
    }

    /// <summary>
    /// Steps to the next slot the player has, wrapping at both ends.
    /// </summary>
    private void Step(int dir)
    {
        int next = slot;
        do
        {
            next = (next + dir + slotIndex.Length) % slotIndex.Length;
        } while (!HasSlot(next));
        if (next != slot)
        {
            Game.sound.PlaySound(cursorMove);
            MoveCursor(next);
        }
    }

    private void MoveCursor(int i)
    {
        slot = i;
        cursor.transform.position = slotImages[i].transform.position;
    }

    private void OpenPlate()
    {
        plate.index = slotIndex[slot];
        plate.Open();
    }

    /// <summary>
    /// An item sits on one button only: taking the other button's item swaps the two.
    /// </summary>
    private void SetItem(ref Equipment button, ref Equipment other)
    {
        if (slot < firstEquipSlot)
        {
            return;
        }
        Equipment equip = slotEquipment[slot - firstEquipSlot];
        if (other == equip)
        {
            other = button;
        }
        button = equip;
        Game.sound.PlaySound(cursorSet);
    }
}
