// The Game scene's market: the market hall with the weapon unlock shop, the artifact shop (its HUD
// slots and the artifact prefab), the fragment slots with the weapon exchange window and the clear-inventory NPC; and in
// the town the main shop with its tabs, stock, sell slot and stat extract/insert.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static readonly Vector2 StandSize = new Vector2(0.25f, 0.25f);
        private static readonly string[] WeaponNames = { "Hand", "Staff", "Sword", "Bow", "Spear", "Nunchucks", "Whip", "Dagger", "Scythe" };

        /// <summary>A small stand the player walks onto and holds E at.</summary>
        private static GameObject Stand(string name, Transform parent, float x, float y, params Type[] components)
        {
            var go = Trigger(name, parent, x, y, components);
            go.GetComponent<BoxCollider2D>().size = StandSize;
            return go;
        }

        /// <summary>The market hall, away from the town: its door stands beside the portal, the player comes in at (0, -30).</summary>
        private static void MarketHall()
        {
            var hall = Obj("Market", null, typeof(AudioSource));
            var door = Stand("MarketDoor", hall.transform, -0.75f, -5).AddComponent<DoorPortPoint>();
            var inside = Stand("MarketDoorInside", hall.transform, 0, -34).AddComponent<DoorPortPoint>();
            Obj("Point", door.transform).transform.position = new Vector3(-0.75f, -4.3f);
            Obj("Point", inside.transform).transform.position = new Vector3(0, -30);
            Set(door, "pointToPort", inside);
            Set(inside, "pointToPort", door);
        }

        private static void Market(Transform canvas, PlayerInventory inventory, List<Component> shops, Dictionary<Type, Component> scripts)
        {
            MarketHall();
            var assets = scripts[typeof(WeaponEquipAssets)];
            Set(assets, "ArtifactSprites", Enumerable.Range(0, 10).Select(i => Blank<Sprite>("ArtifactSprites" + i)).ToArray());
            Set(assets, "ArtifactPf", GameObject.CreatePrefab("ArtifactPf", typeof(SpriteRenderer), typeof(Artifact)).transform);

            // One stand per weapon to unlock, one per artifact, the HUD's three artifact slots.
            var weapons = Obj("BuyWeaponsShop");
            for (int i = 0; i < 8; i++) Stand("BuyWeaponSlot" + i, weapons.transform, -1.75f + 0.5f * i, -31);
            shops.Add(weapons.AddComponent<BuyWeaponsShop>());
            var artifacts = Obj("ArtifactShop");
            for (int i = 0; i < 10; i++) Stand("ArtifactSlot" + i, artifacts.transform, -2.25f + 0.5f * i, -28.5f);
            var artifactShop = artifacts.AddComponent<ArtifactShop>();
            var hudArtifacts = Obj("UiArtifacts", canvas);
            hudArtifacts.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                var slot = Obj("ArtifactUiSlot" + i, hudArtifacts.transform, typeof(Image), typeof(BoxCollider2D));
                Obj("Icon", slot.transform, typeof(Image));
                slot.AddComponent<ArtifactUiSlot>();
            }
            Set(artifactShop, "UiArtifacts", hudArtifacts.transform);
            shops.Add(artifactShop);
            Set(inventory, "artiShop", artifactShop);
            Set(inventory, "inventoryArtifactContainer", Obj("Artifacts", inventory.transform).transform);

            // The fragment stands (anima, exp, gold, the exchange window), the exchange window's buttons, the clear-inventory NPC.
            var fragments = Obj("FragmentsShop");
            var stands = new[] { "FragmentChangeAnimaSlot", "FragmentChangeExpSlot", "FragmentChangeGoldSlot", "FragmentUpgradeHoldingWeaponSlot" };
            for (int i = 0; i < stands.Length; i++) Stand(stands[i], fragments.transform, 2.75f + 0.5f * i, -31);
            fragments.AddComponent<FragmentsShop>();
            var exchange = shops.OfType<ExchangeWeaponShopManager>().First();
            var window = exchange.transform.GetChild(0);
            for (int i = 0; i < WeaponNames.Length; i++)
            {
                int which = i;
                Button(WeaponNames[i], window, WeaponNames[i], () => exchange.changeWhichWeapon(which));
            }
            Button("ExchangeButton", window, "Exchange", exchange.ExchangeWeapon);
            Button("CloseButton", window, "Close", exchange.OnCloseShop);
            window.Find("chooseAWeaponText").GetComponent<TextMeshProUGUI>().text = "Choose a weapon first!";
            window.Find("NotEnoughFragmentsText").GetComponent<TextMeshProUGUI>().text = "Not enough Fragments!";
            window.Find("WeaponNotUnlockedText").GetComponent<TextMeshProUGUI>().text = "This weapon is not unlocked yet!";
            window.Find("chooseAWeaponText").gameObject.SetActive(false);
            exchange.transform.Find("NoWeaponInInventoryText").GetComponent<TextMeshProUGUI>().text = "Equip a weapon first!";
            Set(exchange, "unlockShop", shops.OfType<Shop>().First());
            shops.Add(Stand("ClearInventoryNpc", null, 2.25f, -31, typeof(AudioSource)).AddComponent<ClearInventoryNpc>());

            MainShop(canvas, shops);
        }

        /// <summary>The main shop: E opens its window with three tabs (stock, extract/insert, crafting stock); buy, sell slot and refresh timer are shared.</summary>
        private static void MainShop(Transform canvas, List<Component> shops)
        {
            var go = Trigger("MainShop", null, 0, 4);
            go.SetActive(false);
            var main = go.AddComponent<MainShop>();
            var stock = go.AddComponent<MainShopShop>();
            var press = Obj("PressETo", go.transform, typeof(Canvas));
            Text("Text", Obj("Panel", press.transform).transform, "Press E to open the shop");
            press.SetActive(false);
            var window = Obj("MainShopWindow", canvas);
            var tabs = new List<Transform>();
            for (int t = 1; t <= 3; t++)
            {
                int tab = t;
                tabs.Add(Obj("Tab" + t, window.transform).transform);
                tabs.Add(Button("Tab" + t + "Front", window.transform, new[] { "Shop", "Extract", "Crafting" }[t - 1], () => main.ChangeTab(tab)).transform);
                tabs.Add(Obj("Tab" + t + "Back", window.transform, typeof(Image)).transform);
            }
            Button("HelpButton", window.transform, "?", main.InitShopTutorial);
            Transform Slots(string name, Transform tab, bool crafting)
            {
                var container = Obj(name, tab);
                for (int i = 0; i < 8; i++)
                {
                    var slotGo = Obj("ShopSlot" + i, container.transform, typeof(Image), typeof(BoxCollider2D));
                    Obj("Highlighter", slotGo.transform, typeof(Image));
                    Obj("Item", slotGo.transform, typeof(Image));
                    var slot = slotGo.AddComponent<MainShopSlot>();
                    Set(slot, "isCraftinSlot", crafting);
                    slotGo.AddComponent<Button>().onClick.AddListener(slot.clickedThis);
                }
                return container.transform;
            }
            Set(stock, "ItemSlotsContainer", Slots("ItemSlots", tabs[0], false));
            Set(stock, "CraftingSlotsContainer", Slots("CraftingSlots", tabs[6], true));
            var shared = Obj("SharedTab", window.transform);
            Button("BuyButton", shared.transform, "Buy", stock.BuySlot);
            Button("SellButton", shared.transform, "Sell", stock.SellItem);
            Set(stock, "sellSlot", Obj("SellSlot", shared.transform, typeof(Image), typeof(GeneralItemSlot)).GetComponent<GeneralItemSlot>());
            foreach (var text in new[] { "costText", "sellPriceText", "timer" }) Set(stock, text, Text(text, shared.transform, ""));

            var extract = tabs[3].gameObject.AddComponent<ExtractStatMainShop>();
            GeneralItemSlot ItemSlot(string field, bool equipment, bool takeOut)
            {
                var slot = Obj(field, tabs[3], typeof(Image)).AddComponent<GeneralItemSlot>();
                Set(slot, "OnlyEquipment", equipment);
                Set(slot, "OnlyExtract", takeOut);
                Set(extract, field, slot);
                return slot;
            }
            ItemSlot("slotToPutInExtract", true, false);
            ItemSlot("slotToTakeOutExtract", false, true);
            ItemSlot("slotToPutInEquipment", true, false);
            var statSlot = ItemSlot("slotToPutInExtraStat", false, false);
            Set(statSlot, "OnlyOneItem", true);
            Set(statSlot, "OnlyItemThatCanBePutIn", Item.Itemtype.ExtraStatsHolder);
            ItemSlot("slotToTakeOutInsert", false, true);
            Button("ExtractButton", tabs[3], "Extract", extract.CheckIfCanExtractItem);
            Button("InsertButton", tabs[3], "Insert", extract.CheckIfCanInsertItem);
            List<Transform> Messages(string name, params string[] texts) => texts.Select((m, i) =>
            {
                var text = Text(name + i, tabs[3], m);
                text.gameObject.SetActive(false);
                return text.transform;
            }).ToList();
            Set(extract, "ErrorMessagesExtract", Messages("ExtractError", "This item has no extra stat!", "Put an item in the slot first!", "Take the extracted stat out first!"));
            Set(extract, "ErrorMessagesInsert", Messages("InsertError", "Put an extra stat in the slot!", "Put an equipment in the slot!", "Put an equipment and an extra stat in the slots!", "Take the new item out first!"));
            Set(extract, "FinishMessages", Messages("Finished", "Stat extracted!", "Stat inserted!"));

            Set(main, "AllTabs", tabs);
            Set(main, "ShopWindow", window.transform);
            Set(main, "sharedTab", shared.transform);
            Set(main, "toOpen", press.transform);
            go.SetActive(true);
            shops.Add(main);
            shops.Add(stock);
        }
    }
}
