/*
 * Runs a treasure chest whose opened state is stored in the shared Item switch at index, so a
 * chest loads already open once looted. Start picks the shown item sprite from itemType and, when
 * useListener is set, hides the chest until its listen switch turns on. Update then reveals it
 * with a poof effect. OpenChest grants the item, records the switch and tells the menu and the
 * current room. The event mode methods freeze and resume time around the reward.
 */
using UnityEngine;

public class SE_Chest : MonoBehaviour {
    public ItemType itemType;
    public int index;
    public int floor;


    public bool useListener;
    public SwitchType listenSwitch;
    public int listenIndex;
    public GameObject poofSFX;

    Animator ani;
    SpriteRenderer itemSR;
    SpriteRenderer sr;
    BoxCollider2D box;
    BoxCollider2D box2;
    bool open;

    public AudioClip openChest;

    public Sprite keySprite;
    public Sprite heartSprite;
    public Sprite bombSprite;
    public Sprite dartSprite;
    public Sprite fruitSprite;
    public Sprite beetleSprite;
    public Sprite manifestorSprite;
    public AudioClip keyClip;
    public AudioClip heartClip;
    public AudioClip beetleClip;
    /// <summary>
    /// Amount added for bomb and dart chests; EventList overwrites it from the record.
    /// </summary>
    public int itemMultipler = 5;

	// Use this for initialization
	void Start () {
        Vector3 position = transform.position;
        position.z = Game.GetGobalDepth(position, floor);
        transform.position = position;
        ani = GetComponent<Animator>();
        itemSR = transform.GetChild(0).GetComponent<SpriteRenderer>();
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        box2 = transform.GetChild(1).GetComponent<BoxCollider2D>();
        // The Item switch doubles as the opened flag, so the chest starts in its open pose when
        // the switch is set.
        open = Game.CheckSwitch(SwitchType.Item, index);
        ani.SetBool("open", open);
        // An item type with no branch here keeps the child renderer's existing sprite.
        if(itemType == ItemType.Key)
        {
            itemSR.sprite = keySprite;
        }
        else if(itemType == ItemType.Heart)
        {
            itemSR.sprite = heartSprite;
        }
        else if(itemType == ItemType.Bomb)
        {
            itemSR.sprite = bombSprite;
        }
        else if(itemType == ItemType.Dart)
        {
            itemSR.sprite = dartSprite;
        }
        else if (itemType == ItemType.Fruit)
        {
            itemSR.sprite = fruitSprite;
        }
        else if (itemType == ItemType.BeetleItem)
        {
            itemSR.sprite = beetleSprite;
        }
        else if (itemType == ItemType.ManifestorItem)
        {
            itemSR.sprite = manifestorSprite;
        }
        // With a listener whose switch is not yet set, both colliders and the sprite are turned
        // off, so the chest can neither be seen nor touched.
        if (useListener && (!Game.CheckSwitch(listenSwitch, listenIndex)))
        {
            box.enabled = false;
            box2.enabled = false;
            sr.enabled = false;
        }
    }

    void Update()
    {
        if (useListener && Game.CheckSwitch(listenSwitch, listenIndex))
        {
            // The box is still disabled only on the frame the listener first turns on, so the poof
            // and its sound play once. The lines after it keep the chest enabled from then on.
            if (!box.enabled)
            {
                GameObject poof = Instantiate(poofSFX);
                poof.GetComponent<Animator>().SetInteger("effect", 4);
                Game.sound.PlayPoofSound();
                poof.transform.position = transform.position + new Vector3(0f, -0.08f, -0.01f);
            }
            box.enabled = true;
            box2.enabled = true;
            sr.enabled = true;
        }
    }

    public bool OpenChest()
    {
        // The open animation is set before the check, so hitting a looted chest still shows it
        // open but grants nothing and returns false.
        ani.SetBool("open", true);

        if (open)
        {
            return false;
        }

        Game.sound.PlayPlayerSound(openChest);
        // Recording the switch first keeps the chest open the next time it loads.
        Game.UpdateSwitch(SwitchType.Item, index, true);

        if (itemType == ItemType.Key)
        {
            Game.dungeon0Keys++;
        }
        else if (itemType == ItemType.Heart)
        {
            Game.player.curHealth++;
        }
        else if (itemType == ItemType.Bomb)
        {
            Inventory.bombCount += itemMultipler;
        }
        else if (itemType == ItemType.Dart)
        {
            Inventory.boltCount += itemMultipler;
        }
        else if (itemType == ItemType.Fruit)
        {
            // Range over ints excludes the upper bound, so rand is -2 to 2. Health is then clamped
            // to between 1 and maxHealth: for example 2 with -2 gives 0, which becomes 1.
            int rand = Random.Range(-2, 3);
            Game.player.curHealth = Mathf.Clamp(Game.player.curHealth + rand, 1f, Game.player.maxHealth);
        }
        else if (itemType == ItemType.BeetleItem)
        {
            Inventory.hasBeetle = true;
        }
        else if (itemType == ItemType.ManifestorItem)
        {
            Inventory.hasManafestor  = true;
        }
        // Successful opens also tell the menu and flag the current room.
        Game.roomManager.menu.OpenChest();
        Game.roomManager.currentRoom.openChest = true;
        open = true;
        return true;
    }

    public void PlayGetSound()
    {
        if (itemType == ItemType.Key)
        {
            Game.sound.PlaySound(keyClip);
        }
        else if (itemType == ItemType.Heart)
        {
            Game.sound.PlaySound(heartClip);
        }
        else if (itemType == ItemType.BeetleItem)
        {
            Game.sound.PlaySound(beetleClip);
        }
    }

    void StartEventMode()
    {
        // Setting timeScale to 0 stops scaled time during the reward.
        Game.gameState = GameState.EventMode;
        Time.timeScale = 0;
    }

    void EndEventMode()
    {
        // A Manifestor reward leaves time frozen and opens its menu; every other item resumes play
        // at normal speed.
        if(itemType == ItemType.ManifestorItem)
        {
            //Open up Manifestor Menu
            Game.gameState = GameState.Menu;
            Time.timeScale = 0;
            Game.roomManager.menu.OpenItem(ItemType.ManifestorItem);
        }
        else
        {
            Game.gameState = GameState.Play;
            Time.timeScale = 1;
        }
    }

}
