// The Game scene's items: the hotbar, the equipped weapon's prefab, items lying in the world and their labels,
// the chests, the personal chest and the buff icons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>The hotbar, the bonus stats, the buff grid and the weapon prefabs the inventory equips.</summary>
        private static void Inventory(Transform canvas, UIPlayerInventory ui, PlayerInventory inventory, Dictionary<Type, Component> scripts)
        {
            var hotbar = Obj("Hotbar", canvas);
            for (int i = 1; i <= 3; i++)
            {
                var slot = Obj("ShortCutSlot" + i, ui.transform, typeof(Image)).AddComponent<ShortCutSlot>();
                Obj("Icon", slot.transform, typeof(Image));
                var item = Obj("ShortCut" + i, hotbar.transform, typeof(Image)).AddComponent<ShortCutItem>();
                Set(item, "keyToPressForShortCut", KeyCode.Alpha1 + i - 1);
                Set(item, "id", i);
                Set(item, "_UiImage", item.GetComponent<Image>());
                Set(item, "_inventory", inventory);
                Set(item, "_slot", slot);
                Set(slot, "thisShortCut", item);
            }
            Obj("BonusStatsManager", null, typeof(BonusStatsManager));

            var buffs = scripts[typeof(BuffsManager)];
            var buff = GameObject.CreatePrefab("buffPf", typeof(RectTransform), typeof(BoxCollider2D));
            Obj("Icon", buff.transform, typeof(Image));
            Set(buffs, "buffPf", buff.transform);
            Set(buffs, "BuffUiContainer", Obj("BuffUiContainer", canvas, typeof(RectTransform)).transform);

            Set(scripts[typeof(WeaponEquipAssets)], "SpearWeaponPf", Weapon<Spear>("SpearWeaponPf").transform);
        }

        /// <summary>A weapon prefab as UIPlayerInventory equips it: WeaponParent on the root, the weapon on child 0, its visual on child 1.</summary>
        private static GameObject Weapon<T>(string name, params Type[] onRoot) where T : Component
        {
            var pf = GameObject.CreatePrefab(name, new[] { typeof(AudioSource), typeof(WeaponParent) }.Concat(onRoot).ToArray());
            var weapon = Obj("Weapon", pf.transform, typeof(BoxCollider2D), typeof(Animator), typeof(SpriteRenderer));
            Melee(weapon);
            Fill(weapon.AddComponent<T>());
            Obj("Visual", pf.transform, typeof(SpriteRenderer));
            return pf;
        }

        /// <summary>Item icons, items on the ground with their labels, the player's pickup collider, the loot chest, the start chest and LostWeaponFix.</summary>
        private static void WorldItems(GameObject player, ItemWorldManager world, Dictionary<Type, Component> scripts)
        {
            var pickUp = Obj("ItemsPickUp", player.transform, typeof(BoxCollider2D));
            pickUp.tag = "ItemsPickUp";
            pickUp.transform.localPosition = new Vector3(0, -0.45f);
            var feet = pickUp.GetComponent<BoxCollider2D>();
            feet.isTrigger = true;
            feet.size = new Vector2(0.3f, 0.1f);
            var hand = GameObject.CreatePrefab("PickingUpAnItemHand", typeof(Rigidbody2D), typeof(CircleCollider2D));
            hand.tag = "ItemsPickUp";
            hand.GetComponent<Rigidbody2D>().isKinematic = true;
            hand.GetComponent<CircleCollider2D>().isTrigger = true;
            hand.GetComponent<CircleCollider2D>().radius = 0.2f;
            Set(player.GetComponent<PlayerInventory>(), "PickingUpAnItemHand", hand.transform);

            var icon = GameObject.CreatePrefab("ItemUiPf", typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(BoxCollider2D));
            icon.AddComponent<DragDrop>();
            Set(scripts[typeof(ItemAssets)], "ItemUiPf", icon.transform);
            var item = GameObject.CreatePrefab("ItemWorldPf", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ItemWorld));
            item.GetComponent<CircleCollider2D>().isTrigger = true;
            item.GetComponent<CircleCollider2D>().radius = 0.05f;
            Set(scripts[typeof(ItemAssets)], "ItemWorldPf", item.transform);
            var label = GameObject.CreatePrefab("ItemDescPf", typeof(RectTransform));
            var panel = Obj("Panel", label.transform, typeof(Image));
            Text("Rarity", panel.transform, "");
            Text("Name", panel.transform, "");
            label.AddComponent<ItemDescController>();
            Set(world, "ItemDescPf", label.transform);
            Set(world, "ItemDescContainer", Obj("ItemDescContainer", null, typeof(Canvas)).transform);
            Set(world, "ItemContainer", Obj("ItemContainer"));
            Set(scripts[typeof(ColorAssets)], "RarityColorList", new List<Color> { Color.gray });

            var loot = GameObject.CreatePrefab("ChestPF", typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(LootChest));
            Set(scripts[typeof(LootManager)], "ChestPF", loot.transform);
            Set(scripts[typeof(LootManager)], "chestsContainer", Obj("ChestsContainer").transform);
            Obj("StartChest", null, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(StartChest)).transform.position = new Vector3(-3, -2);
            Obj("LostWeaponFix", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LostWeaponFix)).transform.position = new Vector3(3, -2);
        }

        /// <summary>The personal chest at home: 80 slots in 5 tabs, the tab buttons, the chest-mod slots and its prompt.</summary>
        private static GameObject PersonalChest(GameObject chest, Transform canvas)
        {
            chest.transform.position = new Vector3(-6, 4);
            chest.GetComponent<BoxCollider2D>().isTrigger = true;
            var ui = Obj("PersonalPlayerChestUi", canvas);
            var script = chest.AddComponent<PersonalPlayerChest>();
            Set(script, "PersonalPlayerChestUi", ui.transform);
            Transform[] Row(string name, Func<int, GameObject> make) => Enumerable.Range(0, 5).Select(i => make(i).transform).ToArray();
            var tabs = Row("Tab", i => Obj("Tab" + i, ui.transform));
            foreach (var tab in tabs)
                for (int i = 0; i < 16; i++) Obj("ChestSlot" + i, tab, typeof(Image), typeof(Animator), typeof(ChestSlot));
            Set(script, "Tabs", tabs);
            Set(script, "TabsFront", Row("TabFront", i => Button("TabFront" + i, ui.transform, "Tab " + (i + 1), () => script.ChangeTab(i)).gameObject));
            Set(script, "TabsBack", Row("TabBack", i => Obj("TabBack" + i, ui.transform, typeof(Image))));
            Set(script, "TabsGrayMaker", Row("TabGray", i => Obj("TabGray" + i, ui.transform, typeof(Image))));
            Set(script, "ChestModSlots", Enumerable.Range(0, 5).Select(i =>
            {
                var mod = Obj("ChestModSlot" + i, ui.transform, typeof(Image)).AddComponent<GeneralItemSlot>();
                Set(mod, "id", i);
                Set(mod, "OnlyOneItem", true);
                Set(mod, "OnlyItemThatCanBePutIn", Item.Itemtype.ChestMod);
                return mod;
            }).ToList());
            var backs = Obj("ChestInventoryUi", ui.transform);
            for (int i = 0; i < 16; i++) Obj("SlotBack" + i, backs.transform, typeof(Image));
            Set(script, "ChestInventoryUi", backs.transform);
            Set(script, "text", Text("Title", ui.transform, ""));
            var press = Obj("PressTabTo", chest.transform, typeof(Canvas));
            Text("Text", press.transform, "Press Tab to open the chest");
            press.SetActive(false);
            Set(script, "PressTabTo", press.transform);
            return chest;
        }
    }
}
