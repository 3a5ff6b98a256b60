/*
 * Assigns the item of an inventory entry dropped on this slot to the linked shortcut.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShortCutSlot : MonoBehaviour, IDropHandler
{
    [SerializeField] ShortCutItem thisShortCut;

    public void OnDrop(PointerEventData eventData)
    {
        thisShortCut.SetItem(eventData.pointerDrag.GetComponent<DragDrop>().getItem());
    }
}
