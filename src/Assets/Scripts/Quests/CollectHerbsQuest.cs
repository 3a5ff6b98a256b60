/*
 * Decides whether the player can hand in a herb quest by finding one inventory slot per required
 * herb of the colour chosen by _rarity, and on a real hand-in removes each found slot.
 * QuestsManager and each table row call checkIfCanComplete(true) every frame to show completion
 * markers, while TryCompleteQuest calls it with false, so only that path changes the inventory.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Unity.VisualScripting;
using UnityEngine;

[DataContract]
public class CollectHerbsQuest : Quest
{
    /// <summary>
    /// Saved as DataMembers so the required count and colour survive a save and reload of the quest
    /// list.
    /// </summary>
    [DataMember] private int _howMuch;
    [DataMember] private int _rarity;

    public CollectHerbsQuest(string _questName, string _questDescription, List<Item> _questBountyList, int howMuch, int rarity) : base(_questName, _questDescription, _questBountyList)
    {
        _howMuch = howMuch;
        _rarity = rarity;
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        List<int> HerbSlots = new List<int>();
        // 0 is blue, 1 orange, 2 yellow, 3 red; any other value matches no case, so HerbSlots
        // stays empty and the check returns true, as it also does when _howMuch is 0.
        switch (_rarity)
        {
            case (0):
                for (int i = 0; i < _howMuch; i++)
                {
                    int herbSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.BlueHerb },HerbSlots);
                    // -1 means no further matching slot was found, so the check fails before
                    // anything is removed.
                    if (herbSlot == -1)
                    {
                        return false;
                    }

                    HerbSlots.Add(herbSlot);
                }
                break;
            case (1):
                for (int i = 0; i < _howMuch; i++)
                {
                    int herbSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.OrangeHerb },HerbSlots);
                    if (herbSlot == -1)
                    {
                        return false;
                    }

                    HerbSlots.Add(herbSlot);
                }
                break;
            case (2):
                for (int i = 0; i < _howMuch; i++)
                {
                    int herbSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.YellowHerb }, HerbSlots);
                    if (herbSlot == -1)
                    {
                        return false;
                    }

                    HerbSlots.Add(herbSlot);
                }
                break;
            case (3):
                for (int i = 0; i < _howMuch; i++)
                {
                    int herbSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.RedHerb }, HerbSlots);
                    if (herbSlot == -1)
                    {
                        return false;
                    }

                    HerbSlots.Add(herbSlot);
                }
                break;
        }

        if (forTracking)
        {
            return true;
        }
        foreach (var i in HerbSlots)
        {
            GameManager.instance.UiInventory.inventory.RemoveItemAtSlot(i, true);
        }

        return true;
    }
}
