/*
 * Forwards any item dropped on this inventory slot to PlayerInventory.ChangeAtSlot. It passes the
 * slot number set by SetSlot along with the drag's source slot and flags, and the inventory does
 * the move itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventorySlot : MonoBehaviour, IDropHandler
{
    private PlayerInventory inventory;
    private int SlotNumber;

    /// <summary>
    /// The slot number stays 0 until this is called.
    /// </summary>
    public void SetSlot(int slotNr)
    {
        SlotNumber = slotNr;
    }

    void Start()
    {
        inventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
    }

    public void OnDrop(PointerEventData eventData)
    {   
        DragDrop TempDrag = eventData.pointerDrag.GetComponent<DragDrop>(); 
        Item MovingItem;
        int slot;
        
        MovingItem = TempDrag.getItem();
        slot = TempDrag.ComingFromSlot;
        inventory.ChangeAtSlot(MovingItem,  SlotNumber ,slot, TempDrag.isEquipment, TempDrag.FromInventory, TempDrag);
    }
}
