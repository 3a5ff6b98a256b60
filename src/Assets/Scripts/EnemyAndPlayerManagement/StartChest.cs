/*
 * Gives the player a starter set of items the first time they collide with the closed chest. The
 * set is a configurable number of copies of one chest item, plus a health potion, a starting
 * weapon, stone and wood, with floating text for the chest item, staff, wood and stone. Opening
 * swaps the sprite and raises the static openedChest event, which UnlockShop subscribes to. Reset
 * restores the closed state, sets the chest item again and recomputes the copy count from the
 * player's chest gold modifier. Save and load keep only the opened flag and that count.
 */
using TMPro;
using UnityEngine;



public class StartChest : MonoBehaviour, IResetable, ILoadSave
{
    private AudioSource aSource;
    private SpriteRenderer sprite;
    private bool opened = false;
    [SerializeField] private int amountOfItems;
    private Item itemInChest;

    /// <summary>
    /// Created once per chest; this same instance is passed to the inventory each time the chest is
    /// opened.
    /// </summary>
    private readonly Weapon StartingWeapon = new Weapon(0,0,1,0);

    public delegate void OnOpenChest();
    public static event OnOpenChest openedChest;

    public void ResetThis()
    {
        StandartStats();
    }

    public void StandartStats()
    {
        Item res = new Item();
        res.SetItem(Item.Itemtype.Wed);
        SetItem(res);
        opened = false;
        sprite = GetComponent<SpriteRenderer>();
        sprite.sprite = ItemAssets.Instance.ItemChestClosed;
        // One more than the player's modifier, so a modifier of 2 gives three copies of the chest
        // item.
        amountOfItems = GameManager.instance.Player.GetComponent<PlayerStats>().getChestGoldMod() + 1;
    }

    private void Awake()
    {
        aSource = GetComponent<AudioSource>();
        StandartStats();
    }

    public void SetItem(Item item)
    {
        itemInChest = item;
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (opened)
            {
                return;
            }
            if (!opened)
            {
                if (!aSource.isPlaying)
                {
                    aSource.PlayOneShot(AudioManager.Instance.openDoorsSound, 20f);
                }

                // Each copy is added by its own AddItem call with the same itemInChest reference.
                for (int i = 0; i < amountOfItems; i++)
                { 
                    col.gameObject.GetComponent<PlayerInventory>().AddItem(itemInChest);
                }
                PlayerInventory inv = col.gameObject.GetComponent<PlayerInventory>();

                inv.AddItem(new Item { itemType = Item.Itemtype.Healthpot });
                inv.AddItem(StartingWeapon);
                inv.AddItem(new Item { itemType = Item.Itemtype.Stone});
                inv.AddItem(new Item { itemType = Item.Itemtype.Wood});
                // The chest item's feedback shows the whole count in a single message rather than
                // one per copy.
                TextFeedback.Instance.InitFeedback(amountOfItems, itemInChest.GetName(), gameObject, true, false, Color.yellow);
                TextFeedback.Instance.InitFeedback(1, "Starting Staff", gameObject, true, false, Color.yellow);
                TextFeedback.Instance.InitFeedback(1, "Wood", gameObject, true, false, Color.yellow);
                TextFeedback.Instance.InitFeedback(1, "Stone", gameObject, true, false, Color.yellow);
            }

            opened = true;
            sprite.sprite = ItemAssets.Instance.ItemChestOpened;
            // Only reached on the first opening, because later collisions return early while
            // opened is true.
            openedChest?.Invoke();
        }
    }

    public void LoadData(DataToLoadSave data)
    {
        opened = data.isOpened;
        amountOfItems = data.amountOfItems;

        // A loaded closed chest keeps whatever sprite it already shows; only the opened state
        // changes it.
        if (opened)
        {
            sprite.sprite = ItemAssets.Instance.ItemChestOpened;

        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.amountOfItems = amountOfItems;
        data.isOpened = opened;
    }
}
