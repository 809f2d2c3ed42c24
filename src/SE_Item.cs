using UnityEngine;

/// <summary>
/// An item lying in a room, picked up by the player's weapon. With useIndex its taken state is
/// saved in (switchType, index), so it does not come back. With useListener it stays hidden until
/// the listened switch is set. Enemy drops clear useIndex.
/// </summary>
public class SE_Item : MonoBehaviour
{
    public int floor;
    public SwitchType switchType = SwitchType.Item;
    public ItemType itemType;
    public int index;
    public int listenIndex;
    public SwitchType listenSwitch;
    public bool useListener;
    public int itemMultipler = 1;
    public bool useIndex = true;

    public Sprite keySprite;
    public Sprite heartSprite;
    public Sprite bombSprite;
    public Sprite dartSprite;
    public Sprite fruitSprite;
    public Sprite beetleSprite;
    public Sprite manifestorSprite;
    public AudioClip keyClip;
    public AudioClip heartClip;
    public AudioClip itemClip;

    SpriteRenderer sr;
    BoxCollider2D box;

    // A drop can be hit in the frame it appears, before its Start.
    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
    }

    void Start()
    {
        Vector3 position = transform.position;
        position.z = Game.GetGobalDepth(position, floor);
        transform.position = position;

        // An item taken earlier is gone for good.
        if (useIndex && Game.CheckSwitch(switchType, index))
        {
            Destroy(gameObject);
            return;
        }

        if (itemType == ItemType.Key)
        {
            sr.sprite = keySprite;
        }
        else if (itemType == ItemType.Heart)
        {
            sr.sprite = heartSprite;
        }
        else if (itemType == ItemType.Bomb)
        {
            sr.sprite = bombSprite;
        }
        else if (itemType == ItemType.Dart)
        {
            sr.sprite = dartSprite;
        }
        else if (itemType == ItemType.Fruit)
        {
            sr.sprite = fruitSprite;
        }
        else if (itemType == ItemType.BeetleItem)
        {
            sr.sprite = beetleSprite;
        }
        else if (itemType == ItemType.ManifestorItem)
        {
            sr.sprite = manifestorSprite;
        }

        // Hidden items can be neither seen nor hit until the listened switch is set.
        if (useListener && !Game.CheckSwitch(listenSwitch, listenIndex))
        {
            box.enabled = false;
            sr.enabled = false;
        }
    }

    void Update()
    {
        // Once shown the item stays shown.
        if (useListener && Game.CheckSwitch(listenSwitch, listenIndex))
        {
            box.enabled = true;
            sr.enabled = true;
        }
    }

    /// <summary>
    /// Grants the item as a chest does, records it when useIndex is set, and removes it.
    /// </summary>
    public void CollectItem()
    {
        if (!box.enabled)
        {
            return;
        }
        box.enabled = false;

        if (itemType == ItemType.Key)
        {
            Game.dungeon0Keys++;
            Game.sound.PlaySound(keyClip);
        }
        else if (itemType == ItemType.Heart)
        {
            Game.player.Health += 1;
            Game.sound.PlaySound(heartClip);
        }
        else if (itemType == ItemType.Bomb)
        {
            Inventory.bombCount += itemMultipler;
            Game.sound.PlaySound(itemClip);
        }
        else if (itemType == ItemType.Dart)
        {
            Inventory.boltCount += itemMultipler;
            Game.sound.PlaySound(itemClip);
        }
        else if (itemType == ItemType.Fruit)
        {
            // -2 to 2 health, never below 1, as the chest's fruit.
            int rand = Random.Range(-2, 3);
            Game.player.curHealth = Mathf.Clamp(Game.player.curHealth + rand, 1f, Game.player.maxHealth);
            Game.sound.PlaySound(itemClip);
        }
        else if (itemType == ItemType.BeetleItem)
        {
            Inventory.hasBeetle = true;
            Game.sound.PlaySound(itemClip);
        }
        else if (itemType == ItemType.ManifestorItem)
        {
            Inventory.hasManafestor = true;
            Game.sound.PlaySound(itemClip);
        }

        if (useIndex)
        {
            Game.UpdateSwitch(switchType, index, true);
        }
        Destroy(gameObject);
    }
}
