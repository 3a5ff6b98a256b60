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
        Item i = helper.getItem();
        int a = helper.ComingFromSlot;
        chest.ChangeAtSlot(helper, i, SlotNumber, a, helper.isEquipment, helper.FromInventory);
    }
}
