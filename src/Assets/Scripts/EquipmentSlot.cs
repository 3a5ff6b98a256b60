/*
 * Accepts a dragged item into the head, chest or weapon slot when the item's Availability matches
 * the slot, then hands the move to PlayerInventory.ChangeAtEquipmentSlot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipmentSlot : MonoBehaviour ,IDropHandler
{
    int SlotAvailability;
    PlayerInventory Inventory;
    public Item HoldingItem;
    private void Start() 
    {
        Inventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        // The slot code comes from the GameObject's name: Head is 1, Chest 2 and Weapon 3. Any
        // other name leaves the code at 0.
        switch(transform.name)
        {
            case "Head":
                SlotAvailability = 1;
            break;
            case "Chest":
                SlotAvailability = 2;
            break;
            case "Weapon":
                SlotAvailability = 3;
            break;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        DragDrop TempDrag = eventData.pointerDrag.GetComponent<DragDrop>(); 
        // Availability of 3 or more maps to the weapon code, so 5 becomes 3. Lower values are used
        // unchanged, so 0 only matches a slot whose name set no code.
        int tempAvailabilty = 0;
        if(TempDrag.item.Availability < 3)
        {
            tempAvailabilty = TempDrag.item.Availability;
        } else if(TempDrag.item.Availability >= 3)
        {
            tempAvailabilty = 3;
        }
        
        if(tempAvailabilty == SlotAvailability)
        {
            int slot = TempDrag.ComingFromSlot;

            HoldingItem = TempDrag.item;
            // The equipment index is zero-based, so Head goes to index 0 and Weapon to index 2.
            Inventory.ChangeAtEquipmentSlot(TempDrag.item, SlotAvailability-1, slot, TempDrag.isEquipment, TempDrag.FromInventory, TempDrag);
        }
    }
}
