/*
 * Checks for _howMuch pieces of wood by asking the inventory for one slot per piece, handing over
 * the slots already found, and fails on the first -1; only a non-tracking call then removes those
 * slots.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Unity.VisualScripting;
using UnityEngine;

[DataContract]
public class CollectWoodQuest : Quest
{
    [DataMember] private int _howMuch;

    public CollectWoodQuest(string _questName, string _questDescription, List<Item> _questBountyList, int _howMuch) : base(_questName, _questDescription, _questBountyList)
    {
        // this. is needed because the parameter has the same name as the field.
        this._howMuch = _howMuch;
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        List<int> wood = new List<int>();
        for (int i = 0; i < _howMuch; i++)
        {
            int woodSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.Wood }, wood);
            if (woodSlot == -1)
            {
                return false;
            }

            wood.Add(woodSlot);
        }

        if (forTracking)
        {
            return true;
        }
        foreach (var i in wood)
        {
            GameManager.instance.UiInventory.inventory.RemoveItemAtSlot(i, true);
        }

        return true;
    }
}
