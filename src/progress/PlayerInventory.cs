/*
 * Holds the player's 16 item slots, 3 equipment slots and a list of artifacts, together with the
 * methods that change them: picking items up, removing and dropping them, and drag-and-drop moves
 * between inventory, equipment and the personal chest. Most of these methods finish with
 * UiInventory.UpdateInventory so the UI mirrors the arrays, and some take a flag that defers this
 * refresh to their caller. Update handles the F-key hand cursor and toggles the inventory with Tab
 * unless a lock counter blocks it. A loot bag is opened by a coroutine that spawns one batch of
 * world items per step and restarts itself until a random count is reached, then saves the game.
 * SaveData and LoadData copy the arrays and artifact counts to and from DataToLoadSave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerInventory : MonoBehaviour, IResetable, ILoadSave {
    public delegate void OnItemPickUp(Item.Itemtype typeToCheck);
    /// <summary>
    /// Static, so subscribers hear pickups from any instance; AddItem raises it for every item type
    /// before the item is handled.
    /// </summary>
    public static event OnItemPickUp pickedUpItem;
    
    #region Inventory vars
    
    public bool canOpenInv;
    /// <summary>
    /// Fixed at 16 slots; LoadData and SaveData copy exactly 16, so a size change needs them
    /// changed too.
    /// </summary>
    public Item[] ListOfItems = new Item[16];
    /// <summary>
    /// Fixed at 3 slots, matching the loops in ClearInventory, LoadData and SaveData.
    /// </summary>
    public Item[] ListOfEquipment = new Item[3];
    public List<Artifact> artifactsInventory = new List<Artifact>();
    private PersonalPlayerChest personalPlayerChest;
    [SerializeField] private Transform inventoryArtifactContainer;
    [SerializeField] private ArtifactShop artiShop;
    [SerializeField] private Shop Shop;
    [SerializeField] private ArtifactsAnimationUi artiAnim;
    [SerializeField] public UIPlayerInventory UiInventory;
    [SerializeField] private PlayerStats stats;
    /// <summary>
    /// Set only by SetInventory and Start; the add methods check the array for free slots instead.
    /// </summary>
    private bool InventoryFull = false;
    public bool opened;
    /// <summary>
    /// Counts outstanding LockInventory(true) calls; the inventory can open only while this is zero
    /// or below.
    /// </summary>
    private int invLock = 0;
    /// <summary>
    /// True only while this class holds the shoot lock taken in OpenInventory, so CloseInventory
    /// releases only a lock it took itself.
    /// </summary>
    private bool locked;
    #endregion


    #region HandItem
    [SerializeField] private Transform PickingUpAnItemHand;
    /// <summary>
    /// The single live hand cursor instance, replaced on each F press.
    /// </summary>
    private Transform lastPickingUpHand;
    #endregion

    #region Loot

    /// <summary>
    /// Counts qualifying items rather than summing their levels. An item counts when its
    /// Availability is above zero and not 12, 13 or 14 and its level is not zero, so three such
    /// items give 3.
    /// </summary>
    public int CalculateLvlFromInventory() {
        var lvl = 0;
        foreach (var i in ListOfItems) {
            if (i != null) {
                var availability = i.Availability;
                if (availability > 0 && availability != 12 && availability != 13 && availability != 14 &&  i.getLvL() != 0) {
                    lvl++;
                }
            }
        }

        return lvl;
    }

    public void DropLootForLootBag(int lvl) {
        // The integer overload excludes the upper bound, so 15 to 24 steps.
        var howMuch = Random.Range(15, 25);
        // Movement stays locked until the coroutine's last step unlocks it.
        GetComponent<PlayerMovement>().LockMove(true);
        TextFeedback.Instance.InitFeedback(0, "Opening...", GameManager.instance.Player.gameObject, false, false, ColorAssets.Instance.GetGoldColor);
        StartCoroutine(lootbagItemSpawner(lvl, 0, howMuch, 0.15f));

    }

    /// <summary>
    /// Returns a point on the circle's edge, not inside it. Random.value from 0 to 1 is scaled to
    /// degrees, sine gives x and cosine gives y, so an angle of 0 gives center plus (0, radius).
    /// </summary>
    private Vector2 RandomCircle(Vector2 center, float radius) {
        var ang = Random.value * 360;
        Vector2 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        return pos;
    }

    /// <summary>
    /// Each step spawns a batch, then starts a fresh coroutine with counter raised by one, and
    /// stops when counter equals howMuch. That final call spawns nothing: it unlocks movement,
    /// shows the done text and saves.
    /// </summary>
    private IEnumerator lootbagItemSpawner(int lvl, int counter, int howMuch, float radius) {
        if (counter == howMuch) {
            GetComponent<PlayerMovement>().LockMove(false);
            TextFeedback.Instance.InitFeedback(0, "Done...", GameManager.instance.Player.gameObject, false, false, ColorAssets.Instance.GetGoldColor);
            SaveLoadManager.Instance.SaveGame();
            yield break;
        }
        var pos = (Vector2)transform.position;

        // Values run 0 to 9, so a health potion appears with a one in ten chance.
        if (Random.Range(0, 10) == 8) {
            var center = (Vector2)transform.position;
            var potPos = RandomCircle(center, radius);
            ItemWorldManager.Instance.SpawnItemWorld(new Item() {itemType = Item.Itemtype.Healthpot, Rarity = 1},
                potPos);
        }

        // One in five chance of an extra item; what ranges 0 to 19, and only 0 to 12 have cases.
        if (Random.Range(0, 5) == 2) {
            var itt = new Item();
            var what = Random.Range(0, 20);
            switch (what) {
                case 0:
                    itt = new Item() { itemType = Item.Itemtype.RitualKey};
                    break;
                case 1:
                    itt = new Item() { itemType = Item.Itemtype.PotionOfChanging };
                    break;
                case 2:
                    itt = new Item() { itemType = Item.Itemtype.DamagePotion};
                    break;
                case 3:
                    itt = new Item() { itemType = Item.Itemtype.ShieldPotion };
                    break;
                case 4:
                    itt = new Item() { itemType = Item.Itemtype.Wood };
                    break;
                case 5:
                    itt = new Item() { itemType = Item.Itemtype.Cookedmeat };
                    break;
                case 6:
                    itt = new Item() { itemType = Item.Itemtype.Rawmeat };
                    break;
                case 7:
                    itt = new Item() { itemType = Item.Itemtype.Mirror };
                    break;
                case 8:
                    itt = new Item() { itemType = Item.Itemtype.Bone };
                    break;
                case 9:
                    itt = new Item() { itemType = Item.Itemtype.BlueHerb };
                    break;
                case 10:
                    itt = new Item() { itemType = Item.Itemtype.ExtraStatsHolder };
                    itt.extraStat = new ItemExtraStat(UnityEngine.Random.Range(0, 5), lvl);
                    break;
                case 11:
                    itt = new Item() {itemType = Item.Itemtype.AnimaCrystal};
                    break;
                case 12:
                    itt = new Item() { itemType = Item.Itemtype.AnimaPile};
                    break;
            }
            
            var center = (Vector2) transform.position;
            var itemPos = RandomCircle(center, radius);

            // Values of what without a case leave the plain new Item(), which is spawned only if
            // its type is not None and is otherwise just logged.
            if (itt.itemType != Item.Itemtype.None) {
                ItemWorldManager.Instance.SpawnItemWorld(itt, itemPos);
            }
            else {
                Debug.Log(what);
            }
            
        }

        pos = (Vector2)transform.position;
        var equipmentPos = RandomCircle(pos, radius);
        
        // Runs 0 to 100 inclusive, and later checks overwrite earlier ones. Up to 10 gives rarity
        // 0 and -30; 11 to 20 gives -20; 21 to 30 gives -15; 31 to 90 gives rarity 1 and -10; 91
        // to 95 gives rarity 2 and 0; 96 to 99 gives rarity 3 and +5; 100 gives rarity 4 and +20.
        var random = Random.Range(0, 101);
        var Rarity = 0;
        var modifier = -30;
        if (random > 10)
            modifier = -20;
        if (random > 20)
            modifier = -15;
        if (random > 30) {
            Rarity = 1;
            modifier = -10;
        }

        if (random > 90) {
            Rarity = 2;
            modifier = 00;
        }

        if (random > 95) {
            Rarity = 3;
            modifier = 05;
        }

        if (random > 99) {
            Rarity = 4;
            modifier = 20;
        }

        var actualLvl = lvl + modifier;
        // Floor of 10: lvl 25 with random 5 gives 25 - 30 = -5, raised to 10, while lvl 50 with
        // random 93 stays 50.
        if (actualLvl <= 10) {
            actualLvl = 10;
        }

        // On the last spawning step (counter howMuch - 1) a coin flip forces rarity 4 at lvl + 22.
        // This is set after the floor above, so it is not clamped.
        if (counter == howMuch - 1 && UnityEngine.Random.Range(0, 2) == 1) {
            Rarity = 4;
            modifier = 22;
            actualLvl = lvl + modifier;
        }

        // Spaces the spawns out; the equipment drop and the next step happen after this wait.
        yield return new WaitForSeconds(0.1f);


        // Range 0 to 3: 0 to 2 pick a head, a chest plate or a weapon from Shop.weaponUnlocked,
        // and 3 matches no case, so no equipment spawns that step.
        switch (Random.Range(0, 4)) {
            case 0:
                ItemWorldManager.Instance.SpawnItemWorld(new Head(actualLvl, 0, Rarity), equipmentPos);
                break;
            case 1:
                ItemWorldManager.Instance.SpawnItemWorld(new ChestPlate(actualLvl, 0, Rarity), equipmentPos);
                break;
            case 2:
                ItemWorldManager.Instance.SpawnItemWorld(new Weapon(actualLvl, 0, Shop.weaponUnlocked[Random.Range(0, Shop.weaponUnlocked.Count)], Rarity), equipmentPos);
                break;
        }

        var newCount = counter + 1;
        var newRadius = radius;
        // Widens the ring on counters 0, 4, 8 and so on, so a start of 0.15 becomes 0.2 after the
        // first step and later drops land farther out.
        if (counter % 4 == 0) {
            newRadius += 0.05f;
        }

        StartCoroutine(lootbagItemSpawner(lvl, newCount, howMuch, newRadius));
    }

    #endregion


    /// <summary>
    /// Compares with == and removes only the first match, searching item slots before equipment; if
    /// nothing matches, nothing changes.
    /// </summary>
    public void RemoveSpecificItem(Item it) {
        for (var i = 0; i < ListOfItems.Length; i++) {
            if (ListOfItems[i] == it) {
                RemoveItemAtSlot(i, true);
                return;
            }
        }

        for (var i = 0; i < ListOfEquipment.Length; i++) {
            if (ListOfEquipment[i] == it) {
                RemoveItemAtEquipmentSlot(i, true);
                return;
            }
        }
    }

    public void AnimInventory(int slot, bool isEquipment) {
        if (!isEquipment) {
            UiInventory.ListOfInventoryAnim[slot].SetTrigger("OnChange");
        }
        else {
            UiInventory.ListOfEquipAnim[slot].SetTrigger("OnChange");
        }
    }


    #region artifacts

    /// <summary>
    /// Calls nest: two locks and one unlock leave invLock at 1, so the inventory still cannot open.
    /// Each true must be paired with a false.
    /// </summary>
    public void LockInventory(bool locks) {
        if (locks) {
            invLock++;
        }
        else {
            invLock--;
        }

        if (invLock > 0) {
            canOpenInv = false;
        }
        else {
            canOpenInv = true;
        }
    }

    /// <summary>
    /// A duplicate only raises the existing count and shows feedback. A new artifact is registered
    /// with the shop, gets a UI object from the prefab, plays the pickup animation and joins the
    /// list.
    /// </summary>
    public void addArtifact(int whichOne) {
        foreach (var arti in artifactsInventory) {
            if (arti.whichArtifact == whichOne) {
                var col = ColorAssets.Instance;
                arti.count++;
                TextFeedback.Instance.InitFeedback(1, arti.getName(), stats.gameObject, true, false, col.UpgradedColor);
                return;
            }
        }

        artiShop.AddArtifact(whichOne, false);
        var p = Instantiate(WeaponEquipAssets.Instance.ArtifactPf, inventoryArtifactContainer).GetComponent<Artifact>();
        p.SetArtifact(whichOne, true);
        artiAnim.InitUi(whichOne);
        artifactsInventory.Add(p);
    }

    /// <summary>
    /// Load path: sets the saved count directly and skips the feedback and animation.
    /// </summary>
    public void addArtifactForLoad(int whichOne, int howMany) {
        artiShop.AddArtifact(whichOne, true);
        var p = Instantiate(WeaponEquipAssets.Instance.ArtifactPf, inventoryArtifactContainer).GetComponent<Artifact>();
        p.SetArtifact(whichOne, true);
        p.count = howMany;
        artifactsInventory.Add(p);
    }

    /// <summary>
    /// Returns 0 when the artifact is not owned.
    /// </summary>
    public int getArtifactsCount(int whichOne) {
        foreach (var arti in artifactsInventory) {
            if (arti.whichArtifact == whichOne) {
                return arti.count;
            }
        }

        return 0;
    }

    #endregion

    public bool isFull() {
        return InventoryFull;
    }

    public void SetInventory(bool isFull) {
        InventoryFull = isFull;
    }

    private void Start() {
        canOpenInv = true;
        InventoryFull = false;
        opened = false;
        UiInventory.UpdateInventory();
        UiInventory.CloseInventory();
        personalPlayerChest = GameManager.instance.personalPlayerChest;
    }

    public void ResetThis() {
        // The UI is opened around the clear and closed again, so it ends closed whatever its state
        // before.
        UiInventory.OpenInventory();
        ClearInventory(true);
        UiInventory.CloseInventory();
        ToolTipManager.Instance.stopLastToolTip();
    }

    public bool checkIfInventoryEmpty(bool withEquipment) {
        var empty = true;
        foreach (var item in ListOfItems) {
            if (item != null) {
                empty = false;
            }
        }

        if (withEquipment) {
            foreach (var item in ListOfEquipment) {
                if (item != null) {
                    empty = false;
                }
            }
        }

        return empty;
    }


    public void StandartStats() {
    }

    /// <summary>
    /// Returns the first slot index whose item matches on itemType and Availability, skipping
    /// indices in AlreadySearched, or -1. A caller can add each result to the list to walk every
    /// match in turn.
    /// </summary>
    public int containsItem(Item ItemToCompair,List<int> AlreadySearched) {
        var counter = 0;
        foreach (var item in ListOfItems) {
            if (item == null) {
                counter++;
                continue;
            }

            if (AlreadySearched.Contains(counter)) {
                counter++;
                continue;
            }


            if (item.itemType == ItemToCompair.itemType && item.Availability == ItemToCompair.Availability) {
                return counter;
            }

            counter++;
        }

        return -1;
    }

    /// <summary>
    /// Same match rule over the equipment slots, without an exclusion list.
    /// </summary>
    public int containsItemEquip(Item ItemToCompair) {
        var counter = 0;
        foreach (var item in ListOfEquipment) {
            if (item == null) {
                counter++;
                continue;
            }

            if (item.itemType == ItemToCompair.itemType && item.Availability == ItemToCompair.Availability) {
                return counter;
            }

            counter++;
        }

        return -1;
    }

    /// <summary>
    /// With whithEquip false, items whose Availability is 0 or below, or 12, 13 or 14, stay in
    /// place. With true, every item slot and all three equipment slots are emptied.
    /// </summary>
    public void ClearInventory(bool whithEquip) {
        for (Int32 i = 0; i < ListOfItems.Length; i++)
            if (ListOfItems[i] != null) {
                if (!whithEquip) {
                    var availability = ListOfItems[i].Availability;
                    if (availability <= 0 || availability == 12 || availability == 13 || availability == 14) {
                        continue;
                    }
                }

                ListOfItems[i] = null;
            }

        if (whithEquip)
            for (int i = 0; i < 3; i++)
                ListOfEquipment[i] = null;

        UiInventory.UpdateInventory();
    }


    public void OpenInventory() {
        GameManager.instance.LockShoot(true);
        locked = true;
        UiInventory.OpenInventory();
        opened = true;
    }

    public void CloseInventory() {
        ToolTipManager.Instance.stopLastToolTip();
        UiInventory.CloseInventory();
        UiInventory.UpdateInventory();
        if (locked) {
            GameManager.instance.LockShoot(false);
            locked = false;
        }

        opened = false;
    }


    private void Update() {
        #region itemCut

        // Runs before the canOpenInv check, so the hand cursor works while the inventory is
        // locked. It follows the mouse through Camera.main while F is held and is destroyed on
        // release.
        if (Input.GetKeyDown(KeyCode.F)) {
            if (lastPickingUpHand != null) {
                Destroy(lastPickingUpHand.gameObject);
            }
            lastPickingUpHand = Instantiate(PickingUpAnItemHand, GameManager.instance.transform);
        }

        if (lastPickingUpHand != null) {
            lastPickingUpHand.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetKeyUp(KeyCode.F)) {
            if (lastPickingUpHand != null) {
                Destroy(lastPickingUpHand.gameObject);
            }
        }
             

        #endregion itemCut

        // Blocks only the Tab toggle below.
        if (!canOpenInv) {
            return;
        }

        #region openCloseInventory

        if (opened) {
            if (Input.GetKeyDown(KeyCode.Tab)) {
                CloseInventory();
            }
        }
        else {
            if (Input.GetKeyDown(KeyCode.Tab)) {
                OpenInventory();
            }
        }

        #endregion openCloseInventory
    }

    public void AddItem(Item item) {
        // Raised before the type switch, so listeners also hear about gold and experience pickups
        // that never enter a slot.
        pickedUpItem?.Invoke(item.itemType);
        switch (item.itemType) {
            // Wed and Exp become one gold or one experience point; all other types go to a slot.
            case Item.Itemtype.Wed:
                stats.ChangeGold(1);
                break;
            case Item.Itemtype.Exp:
                stats.ChangeExp(1);
                break;
            default:
                AddToInventory(item);
                break;
        }
    }

    /// <summary>
    /// Drops the lowest-index filled slot a short step along the look direction (scaled by 0.1) and
    /// clears that slot; with no item it only logs.
    /// </summary>
    public void DropFirstItem() {
        var whichOne = 0;
        foreach (var item in ListOfItems) {
            if (item != null) {
                GameManager.instance.SpawnItem(item,
                    transform.position + new Vector3(GetComponent<PlayerMovement>().LookDir.x,
                        GetComponent<PlayerMovement>().LookDir.y) * 0.1f);
                ListOfItems[whichOne] = null;
                UiInventory.UpdateInventory();
                return;
            }

            whichOne++;
        }

        Debug.Log("Empty Inventory!");
    }


    public void RemoveItemAtEquipmentSlot(int SlotNumber, bool Refreshes) {
        if (ListOfEquipment[SlotNumber] == null) {
            throw new Exception("There is no item in this Slot");
        }

        ListOfEquipment[SlotNumber] = null;
        if (Refreshes) {
            UiInventory.UpdateInventory();
        }
    }

    /// <summary>
    /// Throws when the slot is empty, so callers must remove only filled slots. Refreshes false
    /// lets a caller make several changes and refresh once.
    /// </summary>
    public void RemoveItemAtSlot(int SlotNumber, bool Refreshes) {
        if (ListOfItems[SlotNumber] == null) {
            throw new Exception("There is no item in this Slot");
        }

        ListOfItems[SlotNumber] = null;
        if (Refreshes) {
            UiInventory.UpdateInventory();
        }
    }


    public void AddToInventory(Item item) {
        // When no slot is free the item is spawned in the world at the player, and the loop below
        // finds no empty slot, so the array is unchanged.
        if (Array.IndexOf(ListOfItems, null) == -1) {
            ItemWorldManager.Instance.SpawnItemWorld(item, transform.position);
        }

        var counter = 0;
        // Takes the lowest empty index and triggers that slot's change animation.
        foreach (var Item in ListOfItems) {
            if (Item == null) {
                AnimInventory(counter, false);
                ListOfItems[counter] = item;
                break;
            }

            counter++;
        }


        UiInventory.UpdateInventory();
    }


    public void AddToInventoryAtSlot(Item item, int slot) {
        ListOfItems[slot] = item;
        UiInventory.UpdateInventory();
    }

    /// <summary>
    /// Moves a dragged item onto item slot SlotNumber. FromInventory false means it came from the
    /// chest, and isEquipment says whether the source slot oldSlotNumber is in equipment or in
    /// items.
    /// </summary>
    public void ChangeAtSlot(Item item, int SlotNumber, int oldSlotNumber, bool isEquipment, bool FromInventory,
        DragDrop dragDrop) {
        // Empty target: chest items are removed through CheckItemUtil first. Inventory items are
        // placed, then their source slot is cleared with its refresh deferred to the single
        // update.
        if (ListOfItems[SlotNumber] == null) {
            if (!FromInventory) {
                CheckItemUtil.Instance.checkAndRemoveItem(dragDrop);
                ListOfItems[SlotNumber] = item;
                UiInventory.UpdateInventory();
                return;
            }


            ListOfItems[SlotNumber] = item;
            if (isEquipment) {
                RemoveItemAtEquipmentSlot(oldSlotNumber, false);
            }
            else {
                RemoveItemAtSlot(oldSlotNumber, false);
            }

            UiInventory.UpdateInventory();
            return;
        }


        var saved = ListOfItems[SlotNumber];
        if (!FromInventory) {
            if (oldSlotNumber == -1) return; // an item from a slot outside the chest (a chest mod...) goes only onto an empty slot
            ListOfItems[SlotNumber] = item;
            // The displaced item goes back into the chest slot the dragged one came from,
            // completing a swap.
            personalPlayerChest.ItemsInChest[oldSlotNumber] = saved;
            UiInventory.UpdateInventory();
            return;
        }

        // An occupied target swaps with equipment only when both items share Availability;
        // otherwise the drop is ignored.
        if (isEquipment && item.Availability == saved.Availability) {
            ListOfItems[SlotNumber] = item;
            ListOfEquipment[oldSlotNumber] = saved;
            UiInventory.UpdateInventory();

            return;
        }

        if (isEquipment) {
            return;
        }


        // Plain swap between two item slots: dragging from slot 2 onto slot 5 puts each item in
        // the other's slot.
        ListOfItems[SlotNumber] = item;
        ListOfItems[oldSlotNumber] = saved;
        UiInventory.UpdateInventory();
    }

    /// <summary>
    /// Counterpart of ChangeAtSlot for equipment slot SlotNumber, with the same meaning for the
    /// flags.
    /// </summary>
    public void ChangeAtEquipmentSlot(Item item, int SlotNumber, int oldSlotNumber, bool isEquipment,
        bool FromInventory, DragDrop dragDrop) {
        if (ListOfEquipment[SlotNumber] == null) {
            if (!FromInventory) {
                CheckItemUtil.Instance.checkAndRemoveItem(dragDrop);
                ListOfEquipment[SlotNumber] = item;
                UiInventory.UpdateInventory();
                return;
            }

            // The source slot is cleared before the item is placed.
            if (isEquipment) {
                RemoveItemAtEquipmentSlot(oldSlotNumber, false);
            }
            else {
                RemoveItemAtSlot(oldSlotNumber, false);
            }

            ListOfEquipment[SlotNumber] = item;
            UiInventory.UpdateInventory();
            return;
        }


        var saved = ListOfEquipment[SlotNumber];
        // Dropping an item onto its own slot does nothing.
        if (saved == item) {
            return;
        }

        if (!FromInventory) {
            if (oldSlotNumber == -1) return; // an item from a slot outside the chest goes only into an empty slot
            // The dragged item leaves its chest slot first, and the displaced equipment is then
            // added back to the chest through AddItem.
            personalPlayerChest.RemoveItemAtSlot(oldSlotNumber);
            ListOfEquipment[SlotNumber] = item;
            personalPlayerChest.AddItem(saved);
            return;
        }

        // The target is cleared and filled with the dragged item, and the displaced item is
        // written into item slot oldSlotNumber.
        RemoveItemAtEquipmentSlot(SlotNumber, false);
        ListOfEquipment[SlotNumber] = item;
        AddToInventoryAtSlot(saved, oldSlotNumber);
        UiInventory.UpdateInventory();
    }

    public void LoadData(DataToLoadSave data) {
        // These fixed loop counts must match the array sizes and the saved data.
        for (var i = 0; i < 16; i++) {
            ListOfItems[i] = data.ListOfItems[i];
        }

        for (var i = 0; i < 3; i++) {
            ListOfEquipment[i] = data.ListOfEquipment[i];
        }

        var count = 0;
        // whichArtifacts and artifactsCount are parallel lists: entry i of one pairs with entry i
        // of the other, as SaveData writes them.
        foreach (var whichOne in data.whichArtifacts) {
            addArtifactForLoad(whichOne, data.artifactsCount[count]);
            count++;
        }

        // The lists are emptied once the artifacts are built.
        data.whichArtifacts.Clear();
        data.artifactsCount.Clear();
        UiInventory.UpdateInventory();
    }

    public void SaveData(ref DataToLoadSave data) {
        // Cleared first so the lists hold only the current artifacts, in list order.
        data.whichArtifacts.Clear();
        data.artifactsCount.Clear();
        foreach (var artifact in artifactsInventory) { 
            data.whichArtifacts.Add(artifact.whichArtifact);
            data.artifactsCount.Add(artifact.count);
        }

        for (var i = 0; i < 16; i++) {
            data.ListOfItems[i] = ListOfItems[i];
        }

        for (var i = 0; i < 3; i++) {
            data.ListOfEquipment[i] = ListOfEquipment[i];
        }
    }
}
