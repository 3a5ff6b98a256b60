/*
 * Singleton that spawns loot chests on the NavMesh, filled with items drawn at random from a fixed
 * pool. Awake builds the pool once with one Item per type. SpawnChestLoot draws howManyItems
 * entries with replacement and hands them to the new chest.
 */
using System.Collections.Generic;
using UnityEngine;


public class LootManager : MonoBehaviour
{

    public static LootManager instance { get; private set; }

    [SerializeField] private Transform ChestPF;
    [SerializeField] private Transform chestsContainer;

    /// <summary>
    /// Every entry has the same chance of being drawn, so listing a type twice doubles its chance.
    /// </summary>
    public List<Item> collectableItems = new List<Item>();


    private void Awake()
    {
        instance = this;

        collectableItems.Add(new Item { itemType = Item.Itemtype.Healthpot });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Stone });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Iron });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Purpur });
        collectableItems.Add(new Item { itemType = Item.Itemtype.GoldOre });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Emerald });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Rawmeat });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Cookedmeat });
        collectableItems.Add(new Item { itemType = Item.Itemtype.DamagePotion});
        collectableItems.Add(new Item { itemType = Item.Itemtype.ShieldPotion });
        collectableItems.Add(new Item { itemType = Item.Itemtype.PotionOfChanging });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Emptybottle });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Wood });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Mirror });
        collectableItems.Add(new Item { itemType = Item.Itemtype.Bone });
        collectableItems.Add(new Item { itemType = Item.Itemtype.BlueHerb });
        collectableItems.Add(new Item { itemType = Item.Itemtype.RedHerb });
        collectableItems.Add(new Item { itemType = Item.Itemtype.YellowHerb });
        collectableItems.Add(new Item { itemType = Item.Itemtype.OrangeHerb });
        collectableItems.Add(new Item { itemType = Item.Itemtype.RitualKey });
        collectableItems.Add(new Item { itemType = Item.Itemtype.AnimaCrystal });
        collectableItems.Add(new Item { itemType = Item.Itemtype.AnimaPile });
        collectableItems.Add(new Item { itemType = Item.Itemtype.ExtraStatsHolder });
        collectableItems.Add(new Item { itemType = Item.Itemtype.ChestMod });

    }


    public LootChest SpawnChestLoot(int howManyItems, Vector2 position)
    {

        LootChest go = Instantiate(ChestPF, chestsContainer).GetComponent<LootChest>();
        // GetNavMesh moves the requested position to the nearest NavMesh point.
        go.transform.position = GetNavMesh.instance().getNearestNavMesh(position);


        List<Item> itemList = new List<Item>();

        // If howManyItems is 0 or less the loop never runs and the chest gets an empty list.
        for (int i = 0; i < howManyItems; i++)
        {
            // The integer overload of Random.Range excludes its maximum, so the index runs from 0
            // to Count-1, and the same entry can be drawn more than once.
            Item item = collectableItems[UnityEngine.Random.Range(0, collectableItems.Count)];


            // ChestMod and ExtraStatsHolder draws go through SetItem with their own type before
            // being added.
            if (item.itemType == Item.Itemtype.ChestMod)
            {
                item.SetItem(Item.Itemtype.ChestMod);
            }

            if (item.itemType == Item.Itemtype.ExtraStatsHolder)
            {
                item.SetItem(Item.Itemtype.ExtraStatsHolder);
            }

            itemList.Add(item);
        }
        go.AddItems(itemList);
        return go;
    }

}
