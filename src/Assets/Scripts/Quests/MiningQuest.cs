/*
 * Decides whether the player can hand in a mining quest by finding one inventory slot per required
 * ore of the kind chosen by _rarity, and on a real hand-in removes each found slot. The per-frame
 * marker checks pass true and leave the inventory alone; TryCompleteQuest passes false and takes
 * the items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Unity.VisualScripting;
using UnityEngine;

[DataContract]
public class MiningQuest : Quest
{
    /// <summary>
    /// DataMembers, so the required count and ore kind are kept when the quest list is saved and
    /// reloaded.
    /// </summary>
    [DataMember] private int _howMuch;
    [DataMember] private int _rarity;

    public MiningQuest(string _questName, string _questDescription, List<Item> _questBountyList, int howMuch, int rarity) : base(_questName, _questDescription, _questBountyList)
    {
        _howMuch = howMuch;
        _rarity = rarity;
    }

    public override bool checkIfCanComplete(bool forTracking)
    {
        List<int> OreSlots = new List<int>();
        // 0 is stone, 1 iron, 2 emerald, 3 gold ore; any other value matches no case, so OreSlots
        // stays empty and the check returns true, as it does when _howMuch is 0.
        switch (_rarity)
        {
            case (0):
                for (int i = 0; i < _howMuch; i++)
                {
                    int oreSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.Stone },OreSlots);
                    // -1 means no further matching slot, so the check fails with nothing removed.
                    if (oreSlot == -1)
                    {
                        return false;
                    }

                    OreSlots.Add(oreSlot);
                }
                break;
            case (1):
                for (int i = 0; i < _howMuch; i++)
                {
                    int oreSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.Iron }, OreSlots);
                    if (oreSlot == -1)
                    {
                        return false;
                    }

                    OreSlots.Add(oreSlot);
                }
                break;
            case (2):
                for (int i = 0; i < _howMuch; i++)
                {
                    int oreSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.Emerald},OreSlots);
                    if (oreSlot == -1)
                    {
                        return false;
                    }

                    OreSlots.Add(oreSlot);
                }
                break;
            case (3):
                for (int i = 0; i < _howMuch; i++)
                {
                    int oreSlot = GameManager.instance.UiInventory.inventory.containsItem(new Item { itemType = Item.Itemtype.GoldOre},OreSlots);
                    if (oreSlot == -1)
                    {
                        return false;
                    }

                    OreSlots.Add(oreSlot);
                }
                break;
        }

        if (forTracking)
        {
            return true;
        }
        foreach (var i in OreSlots)
        {
            GameManager.instance.UiInventory.inventory.RemoveItemAtSlot(i, true);
        }

        return true;
    }
}
