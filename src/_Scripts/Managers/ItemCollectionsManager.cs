/*
 * Keeps the collection grid of item types the player has found. A cell unlocks the first time an
 * item of its type is picked up, and the unlocked flags are saved. Awake builds a fixed list of
 * collectable types and then one ItemCollected cell per type under this transform, in the same
 * order. Cells, types and saved ItemsUnlockedList flags are matched by index alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemCollectionsManager : MonoBehaviour, ILoadSave
{

    /// <summary>
    /// Index i here, the cell at index i and the saved flag at index i all refer to the same type.
    /// Reordering or inserting entries moves saved flags onto other items.
    /// </summary>
    private List<Item.Itemtype> collectableItemList = new List<Item.Itemtype>();
    private List<ItemCollected> itemCollecterList = new List<ItemCollected>();
    [SerializeField] private Transform ItemHolderPf;






    private void Awake()
    {
        PlayerInventory.pickedUpItem += CheckUnlocked;

        collectableItemList.Add(Item.Itemtype.Lootbag);
        collectableItemList.Add(Item.Itemtype.Healthpot);
        collectableItemList.Add(Item.Itemtype.Recipe);
        collectableItemList.Add(Item.Itemtype.Stone);
        collectableItemList.Add(Item.Itemtype.Iron);
        collectableItemList.Add(Item.Itemtype.Purpur);
        collectableItemList.Add(Item.Itemtype.GoldOre);
        collectableItemList.Add(Item.Itemtype.Emerald);
        collectableItemList.Add(Item.Itemtype.Rawmeat);
        collectableItemList.Add(Item.Itemtype.Cookedmeat);
        collectableItemList.Add(Item.Itemtype.DamagePotion);
        collectableItemList.Add(Item.Itemtype.ShieldPotion);
        collectableItemList.Add(Item.Itemtype.PotionOfChanging);
        collectableItemList.Add(Item.Itemtype.Emptybottle);
        collectableItemList.Add(Item.Itemtype.Wood);
        collectableItemList.Add(Item.Itemtype.Mirror);
        collectableItemList.Add(Item.Itemtype.Bone);
        collectableItemList.Add(Item.Itemtype.BlueHerb);
        collectableItemList.Add(Item.Itemtype.RedHerb);
        collectableItemList.Add(Item.Itemtype.YellowHerb);
        collectableItemList.Add(Item.Itemtype.OrangeHerb);
        collectableItemList.Add(Item.Itemtype.CraftingTableRepairHammer);
        collectableItemList.Add(Item.Itemtype.RitualKey);
        collectableItemList.Add(Item.Itemtype.BlueKey);
        collectableItemList.Add(Item.Itemtype.GreenKey);
        collectableItemList.Add(Item.Itemtype.YellowKey);
        collectableItemList.Add(Item.Itemtype.RedKey);
        collectableItemList.Add(Item.Itemtype.Hammer);
        collectableItemList.Add(Item.Itemtype.AnimaCrystal);
        collectableItemList.Add(Item.Itemtype.AnimaPile);
        collectableItemList.Add(Item.Itemtype.ExtraStatsHolder);
        collectableItemList.Add(Item.Itemtype.ChestMod);
        collectableItemList.Add(Item.Itemtype.SkullKey);
        // Must run after the list is filled, because it creates one cell per entry.
        SetCollectors();
    }

    public void CheckUnlocked(Item.Itemtype itemToCheck)
    {


        // Types not in the list are ignored. An already unlocked cell is left as it is, so
        // repeated pickups change nothing.
        if (collectableItemList.Contains(itemToCheck))
        {
            int i = collectableItemList.IndexOf(itemToCheck);
            if (itemCollecterList[i].getUnlocked())
            {
                return;
            }
            else
            {
                itemCollecterList[i].Unlock();
                return;
            }
        }

    }

    private void SetCollectors()
    {
        foreach (var item in collectableItemList)
        {
            // Adds ItemCollected at runtime to each new prefab copy and calls SetCollector at
            // once, before the cell's Start runs. Every cell starts locked.
            var go = Instantiate(ItemHolderPf, this.transform).gameObject.AddComponent<ItemCollected>();
            itemCollecterList.Add(go);
            itemCollecterList[itemCollecterList.Count - 1].SetCollector(item, false);

        }

    }

    public void LoadData(DataToLoadSave data)
    {
        int iterator = 0;

        // Flags are applied by position, so the flag at position n unlocks cell n.
        foreach (var item in data.ItemsUnlockedList)
        {
            if (item)
            {
                itemCollecterList[iterator].Unlock();
            }

            iterator++;
        }

        // The list is emptied after loading; SaveData clears and refills it itself.
        data.ItemsUnlockedList.Clear();
    }

    public void SaveData(ref DataToLoadSave data)
    {
        // Cleared first so that repeated saves do not append duplicate flags.
        data.ItemsUnlockedList.Clear();
        foreach (var item in itemCollecterList)
        {

            data.ItemsUnlockedList.Add(item.getUnlocked());
        }
    }
}
