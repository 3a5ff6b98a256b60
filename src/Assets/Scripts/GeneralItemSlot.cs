/*
 * A drop target that holds a single item. It can be limited to equipment, to one item type or to a
 * list of types, or set to refuse drops entirely. Key items are refused with a popup. An accepted
 * drop removes the item from its source through CheckItemUtil, stores it, raises onAddedItem with
 * this slot's id and creates a draggable UI icon that is marked as not from the inventory.
 * RemoveItem raises onRemovedItem and destroys that icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;

public class GeneralItemSlot : MonoBehaviour, IDropHandler, IItemContainer
{
    public delegate void OnItemAdded(Item item, int id);
    public event OnItemAdded onAddedItem;

    public delegate void OnItemRemoved(Item item, int id);
    public event OnItemRemoved onRemovedItem;

    /// <summary>
    /// This value is sent with both events so listeners can tell slots apart.
    /// </summary>
    [SerializeField] private int id;
    [SerializeField] private List<Item.Itemtype> DifferentItemsTypes = new List<Item.Itemtype>();
    private Item itemInThisSlot;
    [SerializeField] private bool OnlyEquipment;
    /// <summary>
    /// When set, every drop is refused. AddItem can still place an item.
    /// </summary>
    [SerializeField] private bool OnlyExtract;
    [SerializeField] private bool OnlyOneItem;
    [SerializeField] private Item.Itemtype OnlyItemThatCanBePutIn;
    private Transform thisUiItem;
    [SerializeField] private bool DifferentItems;
    public void OnDrop(PointerEventData eventData)
    {      
        // An occupied slot refuses any drop, so the slot never holds more than one item through
        // dropping.
        if(itemInThisSlot != null) { return;}
        if(OnlyExtract) { return; }
        if(OnlyEquipment) { OnDropEquipment(eventData); return; }

        OnDropItem(eventData);
    }

    /// <summary>
    /// This skips every type filter, so a caller can place items that this slot would refuse on a
    /// drop.
    /// </summary>
    public void AddItem(Item item)
    {
        PutDragDropInHere(item);
    }

    public Item getThisItem()
    {
        return itemInThisSlot;
    }

    /// <summary>
    /// Returns false for the five key types after showing the popup, and true for any other type.
    /// </summary>
    private bool checkProhibitedTypes(Item.Itemtype type)
    {
        if (type == Item.Itemtype.SkullKey  || 
        type == Item.Itemtype.BlueKey ||
        type == Item.Itemtype.GreenKey||
        type == Item.Itemtype.RedKey ||
        type == Item.Itemtype.YellowKey)
        {
            AnimationUi.Instance.InitUiPopUp("", "Cannot insert this item!");
            return false;
        } 
        return true;
    }

    private void OnDropItem(PointerEventData eventData)
    {
        DragDrop d = eventData.pointerDrag.GetComponent<DragDrop>(); 
        
        if(!checkProhibitedTypes(d.item.itemType)) { return;}
        // With OnlyOneItem, only OnlyItemThatCanBePutIn passes. With DifferentItems, only types in
        // the list pass. When both are set, both filters apply.
        if(OnlyOneItem && d.item.itemType != OnlyItemThatCanBePutIn) {return;}
        if(DifferentItems && !DifferentItemsTypes.Contains(d.item.itemType)) { return;}
        

        itemInThisSlot = d.item;
        CheckItemUtil.Instance.checkAndRemoveItem(d);
        PutDragDropInHere(d.item);
    }

    private void OnDropEquipment(PointerEventData eventData)
    {
        DragDrop d = eventData.pointerDrag.GetComponent<DragDrop>(); 

        if(!checkProhibitedTypes(d.item.itemType)) { return;}

        if(OnlyOneItem && d.item.itemType != OnlyItemThatCanBePutIn) {return;}
        if(DifferentItems && !DifferentItemsTypes.Contains(d.item.itemType)) {return;}

        // Only items with a positive Availability count as equipment here.
        if(d.item.Availability <= 0) {return;}
        

        itemInThisSlot = d.item;
        CheckItemUtil.Instance.checkAndRemoveItem(d);
        PutDragDropInHere(d.item);
    }

    /// <summary>
    /// itemInThisSlot is set before the event fires, so a listener that calls getThisItem sees the
    /// new item.
    /// </summary>
    private void PutDragDropInHere(Item item)
    {
        itemInThisSlot = item;

        onAddedItem?.Invoke(itemInThisSlot, id);

        thisUiItem = Instantiate(ItemAssets.Instance.ItemUiPf, transform); 
        DragDrop d = thisUiItem.GetComponent<DragDrop>();
        Image image = thisUiItem.GetComponent<Image>();
        image.sprite = item.GetSprite();
        d.FromInventory = false;
        d.isEquipment = false;
        d.item = item;
        d.ComingFromSlot = -1;
        d._generalItemSlot = this;
    }
    
    /// <summary>
    /// onRemovedItem fires only if an item was stored. The slot is then cleared so it accepts drops
    /// again.
    /// </summary>
    public void RemoveItem(int slot = -1)
    {
        Debug.Log("Removed");
        if(itemInThisSlot != null) {onRemovedItem?.Invoke(itemInThisSlot, id);}
        
        itemInThisSlot = null;
        if(thisUiItem != null) {Destroy(thisUiItem.gameObject);}
    }

    /// <summary>
    /// Every instance returns the same fixed key.
    /// </summary>
    public string Id()
    {
        return "personalChest";
    }
}
