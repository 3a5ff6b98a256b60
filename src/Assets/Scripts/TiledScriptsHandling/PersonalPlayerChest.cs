/*
 * Manages the player's personal chest: 80 item slots split into five tabs of 16 UI slots each. A
 * chest-mod item in the matching mod slot decides how many of a tab's slots are usable. Start
 * places a level-16 mod in the first mod slot. A mod added to another slot enables as many slots
 * as its level and raises capacity; removing it sends that tab's items to the player's inventory.
 * The UI opens while the player stands in the trigger, at once if the inventory is open or on Tab,
 * and closes on Tab, Escape or leaving. ItemsInChest holds the data, and RefreshChest rebuilds
 * every slot's UI item from it after each change.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PersonalPlayerChest : MonoBehaviour, ILoadSave, IResetable, IItemContainer
{

    /// <summary>
    /// Indexed by tab id 0 to 4. ChangeTab shows every TabsFront header except the selected tab's
    /// and shows only that tab's TabsBack header. A TabsGrayMaker overlay is visible while its tab
    /// has no mod, and Tabs holds the slot holders.
    /// </summary>
    [SerializeField] private Transform[] TabsFront = new Transform[5];
    [SerializeField] private Transform[] TabsGrayMaker = new Transform[5];
    [SerializeField] private Transform[] TabsBack = new Transform[5];
    [SerializeField] private Transform[] Tabs = new Transform[5];
    /// <summary>
    /// Indexed like the tabs; their added and removed events drive the capacity of the matching
    /// tab.
    /// </summary>
    [SerializeField] private List<GeneralItemSlot> ChestModSlots = new List<GeneralItemSlot>();
    [SerializeField] private Transform PersonalPlayerChestUi;
    [SerializeField] private Transform ChestInventoryUi;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Sprite openedChestSprite;
    [SerializeField] private Sprite closedChestSprite;
    [SerializeField] private PlayerInventory playerInv;
    [SerializeField] private Transform PressTabTo;

    /// <summary>
    /// Indexed as tab times 16 plus position, so slot 35 is the fourth slot of tab 2.
    /// </summary>
    public Item[] ItemsInChest = new Item[80];
    /// <summary>
    /// Filled in Awake with one animator per UI slot, in the same order as UiChestSlots.
    /// </summary>
    public Animator[] ListOfChestAnim = new Animator[80];
    private List<ChestSlot> UiChestSlots = new List<ChestSlot>();

    private SpriteRenderer sprite;
    private AudioSource aSource;
    /// <summary>
    /// Usable slot count, starting at 16 for the first tab; CheckIfChestIsFull compares it with the
    /// number of stored items.
    /// </summary>
    private int currentSlots;
    private bool canInteract = false;
    private bool isOpen = false;
    private bool isFull = false;
    private const int TabItemsSize = 16;
    private int currentTab = 0;

    public void AnimChest(int slot)
    {
        ListOfChestAnim[slot].SetTrigger("OnChange");
    }

    private void Start()
    {
        foreach (var item in ChestModSlots)
        {
            item.onAddedItem += OnModAdd; //add a method to the int slot event
            item.onRemovedItem += OnModRemove; //remove a method to the int slot event
        }

        // Placing this mod fires OnModAdd for tab 0, which reveals the first 16 slots without
        // adding to currentSlots, since Awake already counted them.
        ChestModSlots[0].AddItem(new Item { itemType = Item.Itemtype.ChestMod, LvL = TabItemsSize });

        aSource = GetComponent<AudioSource>();
        // Overrides the serialized inventory with the one held by the game manager's UI inventory.
        playerInv = GameManager.instance.UiInventory.inventory;
        text.text = GameManager.instance.PlayerName + "'s Personal Chest";
        // Closes without sound so the chest starts with its UI hidden and the closed sprite.
        CloseChest(false, false);
    }
    public bool isActive() => isOpen;

    public bool FullChest() => CheckIfChestIsFull();

    private void Awake()
    {
        currentSlots = TabItemsSize;
        sprite = GetComponent<SpriteRenderer>();
        int tabCounter = 0;
        // Slot ids follow the order in which tabs and their children are enumerated. The tab times
        // 16 indexing elsewhere relies on each tab holding 16 slot children in order.
        foreach (Transform tab in Tabs)
        {
            foreach (Transform ChestPosition in tab)
            {
                ChestSlot cs = ChestPosition.GetComponent<ChestSlot>();
                ListOfChestAnim[tabCounter] = ChestPosition.GetComponent<Animator>();
                UiChestSlots.Add(cs);
                cs.SetSlot(tabCounter);
                tabCounter++;
            }
        }

        // Tabs 1 to 4 start greyed out; tab 0 is never greyed because its mod is added in Start.
        for (int i = 1; i < 5; i++)
        {
            TabsGrayMaker[i].gameObject.SetActive(true);
        }
        TabsGrayMaker[0].gameObject.SetActive(false);

        // Every slot UI starts hidden, and OnModAdd reveals slots as mods arrive.
        foreach (var slots in UiChestSlots)
        {
            slots.gameObject.SetActive(false);
        }
        RefreshChest();
    }
    private void CloseAllTabs()
    {
        int counter = 0;
        foreach (Transform tabFront in TabsFront)
        {
            tabFront.gameObject.SetActive(true);
            counter++;
        }
        foreach (Transform tabBack in TabsBack)
        {
            tabBack.gameObject.SetActive(false);
        }
        foreach (Transform slotholder in Tabs)
        {
            slotholder.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// First hides every slot holder in the tab along with the same number of ChestInventoryUi
    /// children from index 0. It then shows the first slotCountToEnable of each; a level-8 mod on
    /// tab 3 shows that tab's holders 0 to 7 and ChestInventoryUi children 0 to 7.
    /// </summary>
    private void EnableTabSlots(int slotCountToEnable, int id)
    {
        int ins = 0;
        foreach (Transform slotholder in Tabs[id])
        {
            slotholder.gameObject.SetActive(false);
            ChestInventoryUi.GetChild(ins).gameObject.SetActive(false);
            ins++;
        }

        if (slotCountToEnable == 0) return;

        int count = 0;
        foreach (Transform slotholder in Tabs[id])
        {
            if (count == slotCountToEnable) return;

            slotholder.gameObject.SetActive(true);
            ChestInventoryUi.GetChild(count).gameObject.SetActive(true);
            count++;
        }
    }
    /// <summary>
    /// Tab 0 adds no capacity because Awake already set 16. A level-8 mod on tab 2 activates slots
    /// 32 to 39 and raises currentSlots by 8.
    /// </summary>
    private void OnModAdd(Item item, int id)
    {
        TabsGrayMaker[id].gameObject.SetActive(false);

        if (id != 0)
        {
            currentSlots += item.getLvL();
        }

        int start = TabItemsSize * id;
        int end = start + item.getLvL();
        for (int i = start; i < end; ++i)
        {
            UiChestSlots[i].gameObject.SetActive(true);
        }

        RefreshChest();
    }
    /// <summary>
    /// Every item in the tab's 16 slots goes to the player's inventory, including slots beyond the
    /// mod's level. If the tab was on screen, the view falls back to tab 0.
    /// </summary>
    private void OnModRemove(Item item, int id)
    {
        if (id > 4 || id < 0)
            throw new Exception("Cant be called with an id of " + id);

        TabsGrayMaker[id].gameObject.SetActive(true);
        int start = TabItemsSize * id;
        int end = start + TabItemsSize;
        for (int i = start; i < end; ++i)
        {
            if (ItemsInChest[i] != null)
            {
                playerInv.AddItem(ItemsInChest[i]);
                ItemsInChest[i] = null;

            }
            UiChestSlots[i].gameObject.SetActive(false);
        }
        currentSlots -= item.getLvL();

        if (currentTab == id)
        {
            ChangeTab(0);
        }
        RefreshChest();
    }
    /// <summary>
    /// A tab without a mod is not selected; the current tab is selected again instead. Tab 0 always
    /// shows 16 slots, and any other tab shows as many slots as its mod's level.
    /// </summary>
    public void ChangeTab(int which)
    {
        CloseAllTabs();

        TabsBack[which].gameObject.SetActive(true);

        if (ChestModSlots[which].getThisItem() == null)
        {
            ChangeTab(currentTab);
            return;
        }
        //first tab will always be the size of Chest[0] because there are 16 predetermined slots
        if (which == 0) EnableTabSlots(TabItemsSize, which);
        else EnableTabSlots(ChestModSlots[which].getThisItem().getLvL(), which);

        currentTab = which;

        TabsFront[which].gameObject.SetActive(false);
        Tabs[which].gameObject.SetActive(true);
    }

    private void OpenChest(bool byPlayer)
    {
        ChangeTab(0);
        if (byPlayer && !aSource.isPlaying)
        {
            aSource.PlayOneShot(AudioManager.Instance.openDoorsSound, 20f);
        }
        PressTabTo.gameObject.SetActive(false);
        sprite.sprite = openedChestSprite;
        PersonalPlayerChestUi.gameObject.SetActive(true);

    }
    /// <summary>
    /// The door sound plays only when the player closes a chest that was open and no sound is
    /// already playing.
    /// </summary>
    public void CloseChest(bool byPlayer, bool wasOpen)
    {
        if (byPlayer & wasOpen && !aSource.isPlaying)
        {
            aSource.PlayOneShot(AudioManager.Instance.openDoorsSound, 20f);
        }
        // The last tooltip is stopped only when the mouse is to the right of the player's
        // inventory in world x.
        if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > playerInv.transform.position.x)
        {
            ToolTipManager.Instance.stopLastToolTip();
        }
        // Writes each slot animator's default values back, so no slot is left in a partly played
        // change animation.
        foreach (var item in ListOfChestAnim)
        {
            item.WriteDefaultValues();

        }
        PersonalPlayerChestUi.gameObject.SetActive(false);
        sprite.sprite = closedChestSprite;
        PressTabTo.gameObject.SetActive(true);
        RefreshChest();
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            // If the inventory is already open, the chest opens at once; otherwise the Tab prompt
            // is shown.
            if (playerInv.opened)
            {
                OpenChest(true);
                isOpen = true;
            }
            else
            {
                PressTabTo.gameObject.SetActive(true);
            }
            canInteract = true;
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canInteract = false;
            CloseChest(true, isOpen);
            isOpen = false;
            PressTabTo.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Input is ignored while the inventory cannot be opened or while the player is outside the
        // trigger.
        if (!playerInv.canOpenInv) return;
        if (!canInteract) return;


        if (isOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape also clears canInteract, so Tab cannot reopen the chest until the player
            // re-enters the trigger.
            canInteract = false;
            isOpen = false;
            CloseChest(true, true);
        }


        if (Input.GetKeyDown(KeyCode.Tab))
        {
            isOpen = !isOpen;
            if (isOpen)
            {
                OpenChest(true);
            }
            else
            {
                CloseChest(true, true);
            }
        }
    }

    /// <summary>
    /// Destroys every child of every slot, then creates a fresh draggable UI item for each non-null
    /// entry. Each UI item is tagged with its slot index and marked as coming from neither the
    /// inventory nor equipment. Finally the full flag is recomputed.
    /// </summary>
    public void RefreshChest()
    {
        int ResetCounter = 0;

        foreach (Item x in ItemsInChest)
        {
            foreach (Transform y in UiChestSlots[ResetCounter].transform)
            {
                if (y != null)
                {
                    Destroy(y.gameObject);
                }
            }
            ResetCounter++;
        }

        int Counter = 0;

        foreach (Item item in ItemsInChest)
        {
            if (item != null)
            {
                Transform UiInvItem = Instantiate(ItemAssets.Instance.ItemUiPf, UiChestSlots[Counter].transform);
                DragDrop dragDrop = UiInvItem.GetComponent<DragDrop>();

                UiInvItem.GetComponent<Image>().sprite = item.GetSprite();
                dragDrop.FromInventory = false;
                dragDrop.isEquipment = false;
                dragDrop.item = item;
                dragDrop.ComingFromSlot = Counter;
            }

            else
            {
                if (UiChestSlots[Counter].transform.childCount > 0)
                {
                    Destroy(UiChestSlots[Counter].transform.GetChild(0).gameObject);
                }
            }
            Counter++;
        }
        CheckIfChestIsFull();
    }

    /// <summary>
    /// The chest counts as full when the number of non-null items equals currentSlots, for example
    /// 24 items with the 16-slot first tab and a level-8 mod.
    /// </summary>
    private bool CheckIfChestIsFull()
    {
        int itemCount = 0;
        foreach (var item in ItemsInChest)
        {
            if (item != null)
            {
                itemCount++;
            }
        }
        SetInventory(itemCount == currentSlots);
        return isFull;
    }
    private void SetInventory(bool isFull)
    {
        this.isFull = isFull;
    }


    /// <summary>
    /// Handles a drop onto chest slot SlotNumber. On an empty target the item moves in and is
    /// removed from its source: an equipment slot, an inventory slot, another chest slot or, when
    /// oldSlotNumber is -1, whatever CheckItemUtil handles. On an occupied target the two items
    /// swap places. An equipment swap happens only when both items share the same Availability.
    /// </summary>
    public void ChangeAtSlot(DragDrop dragDrop, Item item, int SlotNumber, int oldSlotNumber, bool isEquipment, bool FromInventory)
    {
        if (ItemsInChest[SlotNumber] == null)
        {
            ItemsInChest[SlotNumber] = item;

            if (FromInventory)
            {
                if (isEquipment)
                {
                    playerInv.RemoveItemAtEquipmentSlot(oldSlotNumber, true);
                    RefreshChest();
                }
                else
                {
                    playerInv.RemoveItemAtSlot(oldSlotNumber, true);
                    RefreshChest();
                }
            }
            else
            {

                if (oldSlotNumber == -1)
                {
                    CheckItemUtil.Instance.checkAndRemoveItem(dragDrop);
                    RefreshChest();
                }
                else
                {
                    RemoveItemAtSlot(oldSlotNumber);
                    RefreshChest();
                }
            }
        }
        else
        {
            Item tempItem = ItemsInChest[SlotNumber];
            if (FromInventory)
            {

                if (isEquipment)
                {
                    if (item.Availability == tempItem.Availability)
                    {
                        ItemsInChest[SlotNumber] = item;
                        playerInv.ListOfEquipment[oldSlotNumber] = tempItem;
                        RefreshChest();
                    }
                    return;
                }
                ItemsInChest[SlotNumber] = item;
                playerInv.ListOfItems[oldSlotNumber] = tempItem;
                RefreshChest();

            }
            else
            {
                if (oldSlotNumber == -1) return; //an item from a slot outside the chest (a chest mod...) goes only onto an empty slot, as its own slot takes one only when empty
                ItemsInChest[SlotNumber] = item;
                ItemsInChest[oldSlotNumber] = tempItem;
                RefreshChest();
            }

        }
    }

    public void AddToInventoryAtSlot(Item item, int slot)
    {
        // Overwrites the slot without checking what was already stored there.
        ItemsInChest[slot] = item;
        RefreshChest();
    }
    public void RemoveItemAtSlot(int SlotNumber)
    {
        // Removing from an empty slot throws instead of doing nothing.
        if (ItemsInChest[SlotNumber] == null) throw new Exception("There is no item in this Slot");

        ItemsInChest[SlotNumber] = null;
        RefreshChest();
    }

    /// <summary>
    /// When the chest is full, the item is dropped into the world at the nearest nav mesh point.
    /// Otherwise the search starts at the current tab's first slot and runs to the end, then wraps
    /// to the slots before it, taking the first active empty slot. On tab 2 it tries slots 32 to
    /// 79, then 0 to 31.
    /// </summary>
    public void AddItem(Item item)
    {
        if (CheckIfChestIsFull())
        {
            ItemWorldManager.Instance.SpawnItemWorld(item, GetNavMesh.instance().getNearestNavMesh(transform.position));
            return;
        }

        int currentSlot = TabItemsSize * currentTab;
        int end = currentSlot - 1;
        // Per tab
        for (int i = currentSlot; i < ItemsInChest.Length; i++)
        {
            // Only active slots count, so slots beyond a mod's level or in tabs without a mod are
            // never filled.
            if (UiChestSlots[i].gameObject.activeSelf && ItemsInChest[i] == null)
            {
                Debug.Log(i);
                ItemsInChest[i] = item;
                AnimChest(i);
                RefreshChest();
                return;
            }
        }
        if (currentSlot != 0)
        {
            for (int i = 0; i <= end; i++)
            {
                if (UiChestSlots[i].gameObject.activeSelf && ItemsInChest[i] == null)
                {
                    Debug.Log(i);
                    ItemsInChest[i] = item;
                    AnimChest(i);
                    RefreshChest();
                    return;
                }
            }
        }
        RefreshChest();
    }

    public void LoadData(DataToLoadSave data)
    {
        // Items are restored before the mods; each saved mod that is placed fires OnModAdd, which
        // enables that tab's slots again.
        for (int i = 0; i < 80; ++i)
        {
            ItemsInChest[i] = data.ListOfChest[i];
            RefreshChest();
        }

        for (int i = 0; i < ChestModSlots.Count; i++)
        {
            // A saved level of 0 marks an empty mod slot and is skipped.
            if (data.ListOfChestModsLvL[i] > 0)
            {
                ChestModSlots[i].AddItem(new Item { itemType = Item.Itemtype.ChestMod, LvL = data.ListOfChestModsLvL[i], Rarity = data.ListOfChestModsRarity[i] });
            }
        }
    }

    public void SaveData(ref DataToLoadSave data)
    {
        for (int i = 0; i < 80; ++i)
        {
            data.ListOfChest[i] = ItemsInChest[i];
        }

        for (int i = 0; i < ChestModSlots.Count; i++)
        {
            // An empty mod slot is saved as level 0 and rarity 0, which LoadData then skips.
            if (ChestModSlots[i].getThisItem() == null)
            {
                data.ListOfChestModsLvL[i] = 0;
                data.ListOfChestModsRarity[i] = 0;
                continue;
            }
            data.ListOfChestModsLvL[i] = ChestModSlots[i].getThisItem().getLvL();
            data.ListOfChestModsRarity[i] = ChestModSlots[i].getThisItem().Rarity;
        }
    }

    public void ResetThis()
    {
        // Items are cleared before the mods of tabs 1 to 4 are removed, so any OnModRemove this
        // triggers has nothing to return to the player. The first tab's mod is kept.
        int count = 0;
        foreach (var item in ItemsInChest)
        {
            ItemsInChest[count] = null;
            count++;
        }
        ChestModSlots[1].RemoveItem(-1);
        ChestModSlots[2].RemoveItem(-1);
        ChestModSlots[3].RemoveItem(-1);
        ChestModSlots[4].RemoveItem(-1);
        RefreshChest();
    }
    public void StandartStats()
    {
        return;
    }



    public void RemoveItem(int slot)
    {
        RemoveItemAtSlot(slot);
    }

    public string Id()
    {
        return "personalChest";
    }

    private void OnDestroy()
    {
        foreach (var item in ChestModSlots)
        {
            item.onAddedItem -= OnModAdd; //remove a method from the int slot event
            item.onRemovedItem -= OnModRemove; //remove a method from the int slot event
        }
    }
}
