/*
 * A lazily created singleton that takes an item out of the place a dragged DragDrop came from. It
 * looks up the player's PlayerInventory and the item containers from GameManager. A drag from the
 * inventory goes to the equipment or the bag slots. Any other drag goes to the container with Id
 * "personalChest" or to the drag's own general item slot.
 */
using System.Collections.Generic;
using UnityEngine;


public class CheckItemUtil
{
    private PlayerInventory _inventory;
    private static CheckItemUtil instance;
    private List<IItemContainer> itemContainerList;

    CheckItemUtil()
    {
        StartThis();
    }

    /// <summary>
    /// Rebuilt when the cached inventory is gone; Unity's == null is true for a destroyed
    /// component, for example after a scene reload.
    /// </summary>
    public static CheckItemUtil Instance
    {
        get
        {
            if (instance == null || instance._inventory == null)
            {
                instance = new CheckItemUtil();
            }
            return instance;
        }
    }

    /// <summary>
    /// Copies the container list once, so containers registered later are not found until the next
    /// rebuild.
    /// </summary>
    private void StartThis()
    {
        _inventory = GameManager.instance.Player.GetComponent<PlayerInventory>();
        itemContainerList = new List<IItemContainer>(GameManager.instance.getIItemContainers());
    }

    /// <summary>
    /// Throws when no container has this Id; it never returns null.
    /// </summary>
    private IItemContainer getThisContainer(string contString)
    {
        foreach (IItemContainer item in itemContainerList)
        {
            if (item.Id() == contString)
            {
                return item;
            }
        }
        throw new System.Exception("Cant Find This Container either add it or check if the id string is correct");
    }

    /// <summary>
    /// Also needs the same object as itemSlot. The cast runs only for Id matches, and it throws if
    /// such a container is not a GeneralItemSlot.
    /// </summary>
    private IItemContainer getThisContainer(string contString, GeneralItemSlot itemSlot)
    {
        foreach (IItemContainer item in itemContainerList)
        {
            if (item.Id() == contString && itemSlot == (GeneralItemSlot)item)
            {
                return item;
            }
        }

        throw new System.Exception("Cant Find This Container either add it or check if the id string is correct");
    }

    /// <summary>
    /// Branches on the drag's source. A non-inventory drag with slot -1 uses its own
    /// _generalItemSlot; otherwise the personal chest is used. Inventory drags pick the equipment
    /// or the normal slot removal and pass true.
    /// </summary>
    public void checkAndRemoveItem(DragDrop item)
    {
        if (!item.FromInventory)
        {
            if (item.ComingFromSlot != -1)
            {
                getThisContainer("personalChest").RemoveItem(item.ComingFromSlot);
                return;
            }
            item._generalItemSlot.RemoveItem(item.ComingFromSlot);
            return;
        }

        if (item.isEquipment)
        {
            _inventory.RemoveItemAtEquipmentSlot(item.ComingFromSlot, true);
            return;
        }
        _inventory.RemoveItemAtSlot(item.ComingFromSlot, true);
    }



}
