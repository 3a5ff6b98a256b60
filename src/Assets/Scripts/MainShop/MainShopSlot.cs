/*
 * One stock slot of the main shop. On each refreshing event SetItem rolls a random item and buy
 * price, and SetSingleItem shows the item's sprite. On clickedBuyButton the slot sells its item to
 * the player only if it is the selected slot, the inventory has room and TryBuy succeeds. A click
 * raises chosen, which every slot uses to light its highlighter only on the clicked slot, and
 * choseThisSlot, which MainShopShop uses to remember the selection. Awake expects child 0 to be
 * the highlighter and child 1 to hold an Image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainShopSlot : MonoBehaviour
{
    public delegate void OnChooseSlot(MainShopSlot thisSlot);
    public static event OnChooseSlot chosen;
    public delegate void OnChoseThis(MainShopSlot thisSlot);
    public static event OnChoseThis choseThisSlot;
    private Item itemInThisSlot;
    /// <summary>
    /// Buy price charged by BuyThisItem; 0 while the slot is empty.
    /// </summary>
    public int price { get; private set; }
    private Transform toolTip;
    private Transform highlighter;
    private Image Image;
    /// <summary>
    /// Crafting slots roll materials and weapon ids 9 to 11 instead of random equipment.
    /// </summary>
    [SerializeField] private bool isCraftinSlot = false;

    private PlayerStats _playerStats;

    
    /// <summary>
    /// Outside the first refresh, rand from 0 to 100 picks the level offset and tier: up to 75
    /// gives -30; 76 to 80 gives -20; 81 to 90 gives -15; 91 to 98 gives -10 with state 1; 99 or
    /// 100 gives 0 with state 2. Example: player level 40 with rand 95 gives level 30 and state 1.
    /// </summary>
    private void SetItem(bool firstRefresh)
    {
        RemoveItem();
        Item item = new Item();
        int level;
        int state = 0;
        
        // Unity's integer Random.Range excludes its upper bound, so typeDecider is 0 to 2 and
        // typeWeap is 0 to 8.
        int typeDecider = UnityEngine.Random.Range(0, 3);
        int typeWeap = UnityEngine.Random.Range(0, 9);
        
        if (!firstRefresh)
        {
            var calc = IndividualPlayerProgress.Instance.currentProgress.Lvl;
            var rand = UnityEngine.Random.Range(0, 101);
            var randLvl = -30;
            if (rand > 75)
            {
                randLvl = -20;
            }
            if (rand>80)
            {
                randLvl = -15;
            }

            if (rand > 90)
            {
                state = 1;
                randLvl = -10;
            }
            if (rand > 98)
            {
                state = 2;
                randLvl = 0;
            }

            level = calc + randLvl;
            // Levels at or below zero are replaced by a random level from 1 to 5.
            if (level <= 0)
            {
                level = UnityEngine.Random.Range(1,6);
            }
            
            // The player's gold is divided by 1, 2 or 3 and then shifted by a random amount based
            // on randLvl. Example: 900 gold with divisor 3 gives 300 before the shift.
            price = IndividualPlayerProgress.Instance.currentProgress.Gold / UnityEngine.Random.Range(1, 4) + UnityEngine.Random.Range((0),(randLvl));
            if (price <= 0)
            {
                price = UnityEngine.Random.Range(1, 6);
                // State adds half of the price per state step in integer math; for example, price
                // 4 with state 2 becomes 8.
                price += (state * price) / 2;
            }

        }
        else
        {
            level = 0;
            state = 0;
            // Starter stock: level 0, state 0, weapon ids only 0 to 2, price 1 to 5.
            typeWeap = UnityEngine.Random.Range(0, 3);
            price = UnityEngine.Random.Range(1, 6);
        }

        // sellPrice is either the full price or half of it in integer division, never below 1. It
        // is handed to the item constructors and to SetPrice.
        var sellPrice = price / UnityEngine.Random.Range(1, 3);
        if (sellPrice <= 0)
        {
            sellPrice = 1;
        }
        
        if (isCraftinSlot)
        {
            // Range(1, 10) yields 1 to 9, and each of those values has a case, so item is always
            // replaced here.
            switch (UnityEngine.Random.Range(1, 10 ))
            {
                case 1:
                    item = new Item{itemType = Item.Itemtype.BlueHerb};
                    break;
                case 2:
                    item = new Item{itemType = Item.Itemtype.Rawmeat};
                    break;
                case 3:
                    item = new Item{itemType = Item.Itemtype.Stone};
                    break;
                case 4:
                    item = new Item{itemType = Item.Itemtype.Wood};
                    break;
                case 5:
                    item = new Weapon(level,sellPrice,10,state);
                    break;
                case 6:
                    item = new Weapon(level,sellPrice,11,state);
                    break;
                case 7:
                    item = new Weapon(level,sellPrice,9,state);
                    break;
                case 8:
                    item = new Item{itemType = Item.Itemtype.Bone};
                    break;
                case 9:
                    item = new Item{itemType = Item.Itemtype.Emptybottle};
                    break;
            }
            
            // Applied to every crafting item, including the plain materials created without any
            // price.
            item.SetPrice(sellPrice);
        }
        else
        {
            switch (typeDecider)
            {
                case 0:
                    item = new Weapon(level,sellPrice,typeWeap,state);
                    break;
                
                case 1:
                    item = new ChestPlate(level,sellPrice,state);
                    break;
                
                case 2:
                    item = new Head(level,sellPrice,state);
                    break;
            }
        }

        // The buy price stored on the slot is price, separate from the sellPrice stored in the
        // item.
        SetSingleItem(item, price);
    }

    public void SetSingleItem(Item item, int price)
    {

        // Saved ItemNull placeholders clear the slot instead of showing an item.
        if (item.itemType == Item.Itemtype.ItemNull)
        {
            RemoveItem();
            return;
        }
        
        this.price = price;
        itemInThisSlot = item;
        Image.sprite = item.GetSprite();
        Image.gameObject.SetActive(true);
    }

    private void RemoveItem()
    {
        price = 0;
        itemInThisSlot = null;
        Image.gameObject.SetActive(false);
    }

    public Item getItem()
    {
        return itemInThisSlot;
    }

    private void BuyThisItem(MainShopSlot slot)
    {
        // Every slot receives the buy event; only the clicked slot continues, and only when the
        // inventory has room and the slot holds an item.
        if (slot != this || GameManager.instance.Player.GetComponent<PlayerInventory>().isFull() ||
            itemInThisSlot == null)
        {
            return;
        }

        // A failed payment leaves the item in the slot.
        if (!_playerStats.TryBuy(price)) return;
        GameManager.instance.Player.GetComponent<PlayerInventory>().AddItem(itemInThisSlot);
        RemoveItem();
    }
    private void Awake()
    {
        // Subscribing in Awake lets slots that exist before MainShopShop.Start receive its first
        // refresh.
        MainShopShop.clickedBuyButton += BuyThisItem;
        MainShopShop.refreshing += SetItem;
        highlighter = transform.GetChild(0);
        highlighter.gameObject.SetActive(false);
        Image = transform.GetChild(1).GetComponent<Image>();
        chosen += onClickedOne;
    }

    private void Start()
    {
        // BuyThisItem depends on this, so a purchase needs Start to have run.
        _playerStats = GameManager.instance.playerStats;
    }

    private void OnDestroy()
    {
        MainShopShop.clickedBuyButton -= BuyThisItem;
        MainShopShop.refreshing -= SetItem;
        chosen -= onClickedOne;
    }

    private void onClickedOne(MainShopSlot thisSlot)
    {
        // Every slot receives the event, and only the clicked one shows its highlighter.
        highlighter.gameObject.SetActive(this == thisSlot);
    }

    public void clickedThis()
    {
        chosen?.Invoke(this);
        choseThisSlot?.Invoke(this);
    }

    private void OnMouseEnter()
    {
        if (itemInThisSlot == null)
        {
            return;
        }
        // The returned tooltip is kept so OnMouseExit can stop it.
        toolTip = ToolTipManager.Instance.initToolTip(itemInThisSlot.getToolTipInformation());
    }

    private void OnMouseExit()
    {
        if (toolTip == null)
        {
            return;
        }
        ToolTipManager.Instance.stopToolTip(toolTip);
    }
}
