/*
 * Applies the effect of an item the player uses and then removes it from the container it came
 * from. Awake publishes the singleton, and Start caches the player's stats, inventory and personal
 * chest from GameManager, so UseItem must not run before Start. Equippable items (Availability
 * above zero) used from the inventory are moved to an equipment slot instead of being consumed.
 * Consumables apply their effect and are removed from the inventory or the personal chest slot
 * given by ComingFromSlot. Every other type returns early and stays where it is.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class ItemsScript : MonoBehaviour
{
    PlayerInventory _inventory;
    Transform _player;
    PlayerStats _stats;
    PersonalPlayerChest _personalPlayerChest;

    [SerializeField] BuffsManager _buffsManager;
    [SerializeField] ChangeDungeonLvlManager _changeDungeonLvlManager;

    public delegate void OnRepairCraftingTable();
    public static event OnRepairCraftingTable repairCraftingTable;


    public delegate void OnSendRecipe(List<Item> recipe);
    public static event OnSendRecipe recipedAdd;

    public static ItemsScript Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _player = GameManager.instance.Player;
        _stats = _player.GetComponent<PlayerStats>();
        _inventory = _player.GetComponent<PlayerInventory>();
        _personalPlayerChest = GameManager.instance.personalPlayerChest;
    }
    public void UseItem(Item item, bool FromInventory, int ComingFromSlot, DragDrop dragDrop)
    {
        // From the chest, equippable items are not equipped and fall through to the switch below.
        if (item.Availability > 0 && FromInventory)
        {
            // Availability minus one, capped at 2: Availability 1 goes to slot 0, 2 to slot 1, and
            // 3 or more (e.g. weapons 3 to 11, tools 12 to 14) to slot 2.
            int newSlot = item.Availability - 1;
            if (newSlot > 2) { newSlot = 2; }
            _inventory.ChangeAtEquipmentSlot(item, newSlot, ComingFromSlot, false, FromInventory, dragDrop);
            return;
        }


        // Cases that return leave the item untouched; only cases that break reach the removal at
        // the end.
        switch (item.itemType)
        {
            case Item.Itemtype.ItemNull:
                return;
            case Item.Itemtype.Reward:
                return;
            case Item.Itemtype.Clothing:
                return;
            case Item.Itemtype.Weapon:
                return;
            case Item.Itemtype.Seed:
                return;
            case Item.Itemtype.GoldCoin:
                return;

            case Item.Itemtype.AnimaPile:
                _stats.ChangeAnima(100, true);
                break;
            case Item.Itemtype.AnimaCrystal:
                _stats.ChangeAnima(10, true);
                break;

            case Item.Itemtype.Lootbag:
                _inventory.DropLootForLootBag(item.LootBagLvl);
                break;
            case Item.Itemtype.Healthpot:
                // Heals half of the maximum health; cooked meat below heals a quarter.
                _stats.playerHealthBar.Heal(_stats.getMaxHealth() / 2);
                break;
            case Item.Itemtype.DamagePotion:
                _buffsManager.InitBuff(BuffType.Damage, 30);
                break;
            case Item.Itemtype.ShieldPotion:
                _stats.ChangeShield(3, _stats.getMaxHealth() / 2);
                break;
            case Item.Itemtype.PotionOfChanging:
                _changeDungeonLvlManager.ChangePortals();
                break;
            case Item.Itemtype.Stone:
                return;
            case Item.Itemtype.Iron:
                return;
            case Item.Itemtype.Purpur:
                return;
            case Item.Itemtype.CraftingTableRepairHammer:
                // The static event may have no subscribers, and the hammer is still removed in
                // that case.
                repairCraftingTable?.Invoke();
                break;
            case Item.Itemtype.ChestBuff:
                return;
            case Item.Itemtype.Dynamite:
                return;
            case Item.Itemtype.GoldOre:
                return;
            case Item.Itemtype.Emerald:
                return;
            case Item.Itemtype.Rawmeat:
                return;
            case Item.Itemtype.Cookedmeat:
                _stats.playerHealthBar.Heal(_stats.getMaxHealth() / 4);
                break;
            case Item.Itemtype.Mirror:
                _stats.CleanseStun();
                break;
            case Item.Itemtype.Recipe:
                // The cast relies on items typed as Recipe being Recipe instances.
                Recipe recipe = (Recipe)item;
                recipedAdd?.Invoke(recipe.GetRecipe());
                break;
            case Item.Itemtype.Axe:
                return;
            case Item.Itemtype.Pickaxe:
                return;
            case Item.Itemtype.Hoe:
                return;
            default:
                return;
        }
        // The consumed item is removed from the same slot index it was used from, in whichever
        // container FromInventory selects.
        if (FromInventory) { _inventory.RemoveItemAtSlot(ComingFromSlot, true); }
        else { _personalPlayerChest.RemoveItemAtSlot(ComingFromSlot); }
    }



}
