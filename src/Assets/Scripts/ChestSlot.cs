/*
 * Drop target for one chest slot: it hands the dragged item, its origin slot and its equipment and
 * inventory flags, together with this slot's number, to the personal chest's ChangeAtSlot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChestSlot : MonoBehaviour, IDropHandler
{
    private PersonalPlayerChest chest;

    private int SlotNumber;

    public void SetSlot(int slotNr)
    {
        this.SlotNumber = slotNr;
    }

    private void Start()
    {
        chest = GameManager.instance.personalPlayerChest;
    }

    public void OnDrop(PointerEventData eventData)
    {
        DragDrop helper = eventData.pointerDrag.GetComponent<DragDrop>();
        Item item = helper.getItem();
        int oldSlotNumber = helper.ComingFromSlot;
        chest.ChangeAtSlot(helper, item, SlotNumber, oldSlotNumber, helper.isEquipment, helper.FromInventory);
    }
}
