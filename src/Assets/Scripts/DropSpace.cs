/*
 * Handles an item dropped outside the slots. It spawns the item in the world beside the player,
 * offset in the direction the player faces. It then removes the item from where the drag began:
 * the general slot, an equipment slot or a regular inventory slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DropSpace : MonoBehaviour, IDropHandler
{
    int Slot;
    public void OnDrop(PointerEventData eventData)
    {
        DragDrop d = eventData.pointerDrag.GetComponent<DragDrop>();
        if(d == null) return;

        Slot = d.ComingFromSlot;

        Transform tr = GameManager.instance.Player;

        Vector3 pos = tr.transform.position;
        Vector2 looking = tr.GetComponent<PlayerMovement>().LookDir;

        // With no facing direction the item goes to the right. Facing straight down uses the 0.14
        // distance, and every other direction uses 0.1.
        if(looking == Vector2.zero) {GameManager.instance.SpawnItem(d.getItem(), pos + Vector3.right*0.14f); }
        else if(looking.y == -1) {GameManager.instance.SpawnItem(d.getItem(),pos + new Vector3(looking.x, looking.y) * 0.14f);}
        else{ GameManager.instance.SpawnItem(d.getItem(), pos + new Vector3(looking.x, looking.y) * 0.1f); }
        d.StopToolTip();
        
        if(!d.FromInventory) {CheckItemUtil.Instance.checkAndRemoveItem(d);}
        else {if(d.isEquipment) 
        {tr.GetComponent<PlayerInventory>().RemoveItemAtEquipmentSlot(Slot, true);} else 
        {tr.GetComponent<PlayerInventory>().RemoveItemAtSlot(Slot, true);}}
        
    }
}
