/*
 * Runs the buy and sell panel of the main shop and its timed stock refresh. Slots report a click
 * through MainShopSlot.choseThisSlot. BuySlot forwards the selected slot through clickedBuyButton,
 * and each slot's own handler decides whether it is the one to sell. The refreshing event makes
 * every subscribed slot roll new stock: on first Start unless saved data was loaded, when the
 * countdown reaches zero, and on reset. Update copies the sell item's price and the selected
 * slot's cost into labels every frame. Saving and loading store all slots as one item list with a
 * parallel price list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MainShopShop : MonoBehaviour, ILoadSave,IResetable
{
    private int cost;
    private int sellPrice;
    
    [SerializeField] private Transform ItemSlotsContainer;
    [SerializeField] private Transform CraftingSlotsContainer;
    [SerializeField] private TextMeshProUGUI costText;
    [SerializeField] private TextMeshProUGUI sellPriceText;
    [SerializeField] private GeneralItemSlot sellSlot;
    [SerializeField] private TextMeshProUGUI timer;
    /// <summary>
    /// Refresh interval in minutes; TimeInMinutes * 60 gives 960 seconds per cycle.
    /// </summary>
    public const int TimeInMinutes = 16; 
    /// <summary>
    /// Latest value shown by RefreshTimer; SaveData stores it so loading resumes the countdown.
    /// </summary>
    private int timeRemaining;
    /// <summary>
    /// Set by LoadData. When LoadData runs before Start, Start skips the first refresh and timer,
    /// because LoadData already restored stock and started its own countdown.
    /// </summary>
    private bool Loaded = false;
    private MainShopSlot slotSelected;
    /// <summary>
    /// true asks slots for level-0 starter stock; false makes them scale items and prices with the
    /// player's level and gold.
    /// </summary>
    public delegate void OnRefresh(bool firstRefresh);
    public static event OnRefresh refreshing;
    public delegate void BuyCurrentSlot(MainShopSlot slot);
    public static event BuyCurrentSlot clickedBuyButton;

    public void SellItem()
    {
        if (sellSlot.getThisItem() != null)
        {
            // The item's price is passed to AddGoldWithLuckInclude, and then the sell slot is
            // emptied.
            int toAdd = sellSlot.getThisItem().GetPrice();
            GameManager.instance.playerStats.AddGoldWithLuckInclude(toAdd);
            sellSlot.RemoveItem();
        }
    }

    private void Start()
    {
        // Subscribes before the Loaded check, so slot selection also works after a load.
        MainShopSlot.choseThisSlot += setSlot;
        if (Loaded) return;
        refreshing?.Invoke(true);
        StartCoroutine(RefreshTimer(TimeInMinutes * 60));
    }

    private void OnDestroy()
    {
        MainShopSlot.choseThisSlot -= setSlot;
    }

    private void setSlot(MainShopSlot currentShop)
    {
        slotSelected = currentShop;
    }

    /// <summary>
    /// Does not buy anything itself: every slot receives the event, and only the slot equal to
    /// slotSelected acts.
    /// </summary>
    public void BuySlot()
    {
        if (slotSelected == null) return;
        clickedBuyButton?.Invoke(slotSelected);
    }

    private void Update()
    {
        if (sellSlot.getThisItem() == null)
        {
            sellPriceText.gameObject.SetActive(false);
        }
        else
        {
            sellPriceText.gameObject.SetActive(true);
            sellPriceText.text = sellSlot.getThisItem().GetPrice() + " Weds";
        }
        
        if (slotSelected != null)
        {
            
            
            // A selected slot that has been emptied, for example by a purchase, hides the cost
            // label.
            if (slotSelected.getItem() == null)
            {
                costText.gameObject.SetActive(false);
                return;
            }

            costText.gameObject.SetActive(true);
            costText.text = slotSelected.price + " Weds";

        }
        else
        {
            costText.gameObject.SetActive(false);
        }
    }
    
    
    /// <summary>
    /// Shows the remaining time as mm:ss, for example 65 becomes 01:05. It then waits one second
    /// and starts a new coroutine with one less, so the countdown is a chain of coroutines rather
    /// than a loop.
    /// </summary>
    IEnumerator RefreshTimer(int timeRemaining)
    {
        TimeSpan time = TimeSpan.FromSeconds(timeRemaining);
        
        var minutes = time.Minutes.ToString();
        var seconds = time.Seconds.ToString();
        if (time.Minutes < 10)
        {
            minutes = "0" + minutes;
        }
        
        if (time.Seconds < 10)
        {
            seconds = "0" + seconds;
        }
        
        
        timer.text = "Shop refresh\nin: " + minutes + ":" + seconds;
        this.timeRemaining = timeRemaining;
        
        // At zero the slots are refreshed with level-scaled stock and a new full cycle of 960
        // seconds starts.
        if (timeRemaining == 0)
        {
            refreshing?.Invoke(false);
            StartCoroutine(RefreshTimer(TimeInMinutes * 60));
            yield break;
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(RefreshTimer(timeRemaining - 1));
    }

    /// <summary>
    /// Entries 0 to 7 go to ItemSlotsContainer children and later ones to CraftingSlotsContainer
    /// child i - 8; for example, entry 9 fills crafting child 1. This matches SaveData's order only
    /// when the shop container has exactly eight slots, and the price list must be at least as long
    /// as the item list.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        Loaded = true;
        for (int i = 0; i < data.MainShopListOfItems.Count; i++)
        {
            if (i <= 7)
            {
                ItemSlotsContainer.GetChild(i).GetComponent<MainShopSlot>().SetSingleItem(data.MainShopListOfItems[i],data.MainShopListOfItemsPrice[i]);
            }
            else
            {
                CraftingSlotsContainer.GetChild(i - 8).GetComponent<MainShopSlot>().SetSingleItem(data.MainShopListOfItems[i],data.MainShopListOfItemsPrice[i]);
            }
        }
        StartCoroutine(RefreshTimer(data.timerForShop));
        // Both lists are cleared after use, so the loaded items are not kept in the data object.
        data.MainShopListOfItems.Clear();
        data.MainShopListOfItemsPrice.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Cleared first so repeated saves do not append to earlier entries.
        data.MainShopListOfItems.Clear();
        data.MainShopListOfItemsPrice.Clear();
        data.timerForShop = timeRemaining;

        // Shop slots are written first, then crafting slots, in child order, which is the layout
        // LoadData reads. Empty slots are written as ItemNull with price 0, so positions stay
        // aligned.
        foreach (Transform i in ItemSlotsContainer)
        {
            if (i.GetComponent<MainShopSlot>().getItem() == null)
            {
                data.MainShopListOfItems.Add(new Item { itemType = Item.Itemtype.ItemNull });
                data.MainShopListOfItemsPrice.Add(0);
            }
            else
            {
                var currentSlot = i.GetComponent<MainShopSlot>().getItem();
                data.MainShopListOfItemsPrice.Add(i.GetComponent<MainShopSlot>().price);
                data.MainShopListOfItems.Add(currentSlot);
            }
        }
        
        foreach (Transform i in CraftingSlotsContainer)
        {
            if (i.GetComponent<MainShopSlot>().getItem() == null)
            {
                data.MainShopListOfItems.Add(new Item { itemType = Item.Itemtype.ItemNull });
                data.MainShopListOfItemsPrice.Add(0);
            }
            else
            {
                var currentSlot = i.GetComponent<MainShopSlot>().getItem();
                data.MainShopListOfItemsPrice.Add(i.GetComponent<MainShopSlot>().price);
                data.MainShopListOfItems.Add(currentSlot);
            }
        }
    }
    
    public void ResetThis()
    {
        // Rolls fresh starter stock in every slot; the running countdown is not restarted.
        refreshing?.Invoke(true);
    }

    public void StandartStats()
    {
    }
}
