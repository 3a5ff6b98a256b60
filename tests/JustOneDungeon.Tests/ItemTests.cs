// Inventory and equipment, items in the world, the personal chest and the buffs.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class ItemTests
    {
        private static PlayerInventory Bag => SceneKit.Find("Player").GetComponent<PlayerInventory>();
        private static string Icon(string slot) => slot + "/ItemUiPf(Clone)";

        [Fact]
        public void EquipUseDropAndHotbar()
        {
            using var play = new Play();
            play.Game("wait 1", "press Keypad0", "press N", "press N", "press Tab", "wait 0.1", "drag " + Icon("Slots/Slot0") + " Equipment/Weapon");
            var shown = play.Do("hover " + Icon("Slots/Slot4"), "screen", "press Mouse1", "wait 0.1", "screen");
            Assert.Contains("Equipment/Weapon/ItemUiPf(Clone): image SpearWeaponSprite", shown);
            Assert.Contains("Canvas/AbilityInHand: image SpearWeaponSprite", shown);
            Assert.Contains("Content/Header: text \"Healthpot\"", shown);
            Assert.Contains("Canvas/Health: text \"12/12\"", shown);
            Assert.Null(Bag.ListOfItems[4]);
            play.Do("hover " + Icon("Equipment/Weapon"), "hold LeftShift", "press Mouse0", "release LeftShift");
            Assert.Equal(Item.Itemtype.Weapon, Bag.ListOfItems[0].itemType);
            play.Do("press Tab", "hold W", "wait 0.2", "release W", "press Tab", "wait 0.1", "drag " + Icon("Slots/Slot1") + " DropSpace", "wait 0.1");
            Assert.NotNull(SceneKit.Find("ItemContainer/Skull Key"));
            Assert.Null(Bag.ListOfItems[1]);
            Bag.AddItem(new Item { itemType = Item.Itemtype.Healthpot });
            play.Do("press N", "wait 0.1", "drag " + Icon("Slots/Slot1") + " ShortCutSlot1", "press Tab", "press Alpha1", "wait 0.1");
            Assert.Null(Bag.ListOfItems[1]);
            Assert.Contains("Canvas/Health: text \"12/12\"", play.Do("screen"));
            play.Do("press Tab", "hold S", "wait 0.1", "drag " + Icon("Slots/Slot2") + " DropSpace", "wait 0.5", "release S");
            Assert.Null(Bag.ListOfItems[1]);
            Assert.Null(Bag.ListOfItems[2]);
            play.Do("hold W");
            for (int i = 0; i < 120 && Bag.ListOfItems[1] == null; i++) play.Do("wait 0.01");
            var drags = play.Do("release W", "drag " + Icon("Slots/Slot1") + " Slots/Slot5", "drag " + Icon("Slots/Slot3") + " Slots/Slot6");
            Assert.DoesNotContain("Exception", drags);
            Assert.Equal(Item.Itemtype.SkullKey, Bag.ListOfItems[5].itemType);
            Assert.Equal(Item.Itemtype.SkullKey, Bag.ListOfItems[6].itemType);
        }

        [Fact]
        public void ItemWithNoUseStays_FullBagLeavesItemOnGround()
        {
            using var play = new Play();
            play.Game("wait 1", "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A", "press Tab", "wait 0.1");
            Assert.Equal(Item.Itemtype.Stone, Bag.ListOfItems[2].itemType);
            play.Do("hover " + Icon("Slots/Slot2"), "press Mouse1", "wait 0.1");
            Assert.Equal(Item.Itemtype.Stone, Bag.ListOfItems[2].itemType);
            play.Do("press Tab");
            while (!Bag.isFull()) Bag.AddItem(new Item { itemType = Item.Itemtype.Wood });
            GameManager.instance.SpawnItem(new Item { itemType = Item.Itemtype.Bone }, SceneKit.Find("Player").transform.position + Vector3.down);
            var shown = play.Do("hold S", "wait 2", "release S", "screen");
            Assert.Contains("Inventory full!", shown);
            Assert.NotNull(SceneKit.Find("ItemContainer/Bone"));
        }

        [Fact]
        public void EquipmentBonusesStopAtTheCapTogether()
        {
            using var play = new Play();
            play.Game("wait 1");
            var stats = SceneKit.Find("Player").GetComponent<PlayerStats>();
            Item Lucky(Item item) { item.extraStat.BonusLuck = 60; return item; }
            Bag.AddItem(Lucky(new Head(0, 0, -1)));
            Bag.AddItem(Lucky(new ChestPlate(0, 0, -1)));
            play.Do("press Tab", "wait 0.1", "drag " + Icon("Slots/Slot0") + " Equipment/Head", "drag " + Icon("Slots/Slot1") + " Equipment/Chest", "wait 0.1");
            Assert.Equal(100, stats.getLuck());
            play.Do("drag " + Icon("Equipment/Head") + " Slots/Slot0", "wait 0.1");
            Assert.Equal(60, stats.getLuck());
            // A reset clears the equipment and the stats together: no bonus is taken off the stats the reset already cleared.
            play.Do("press Tab", "press F", "wait 1.2");
            Assert.Equal(0, stats.getLuck());
        }

        [Fact]
        public void MirrorCleansesAStun_ALaterStunLastsItsTime()
        {
            using var play = new Play();
            play.Game("wait 1");
            var player = SceneKit.Find("Player").transform;
            Bag.AddItem(new Item { itemType = Item.Itemtype.Mirror });
            player.GetComponent<PlayerStats>().StunPlayer(2); // an enemy's stun
            play.Do("press Tab", "wait 0.1", "hover " + Icon("Slots/Slot0"), "press Mouse1", "press Tab");
            var from = player.position;
            play.Do("hold D", "wait 0.5", "release D");
            Assert.True(player.position.x > from.x);
            player.GetComponent<PlayerStats>().StunPlayer(2);
            from = player.position;
            play.Do("hold D", "wait 1.8", "release D");
            Assert.Equal(from, player.position);
        }

        [Fact]
        public void PickupStartChestLootChestAndLostWeaponFix()
        {
            using var play = new Play();
            var shown = play.Game("wait 1", "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A", "screen");
            Assert.Contains("Canvas/Gold: text \"1\"", shown);
            Assert.Equal(new[] { Item.Itemtype.Healthpot, Item.Itemtype.Weapon, Item.Itemtype.Stone, Item.Itemtype.Wood }, Bag.ListOfItems.Take(4).Select(i => i.itemType));
            play.Do("hold A", "wait 0.3", "release A", "hold D", "wait 0.5", "release D");
            Assert.Null(Bag.ListOfItems[4]);
            play.Do("hold D", "wait 7", "release D");
            Assert.Equal(Item.Itemtype.Weapon, Bag.ListOfItems[4].itemType);
            var at = SceneKit.Find("Player").transform.position;
            GameManager.instance.SpawnItem(new Item { itemType = Item.Itemtype.Bone }, at + Vector3.down);
            LootManager.instance.SpawnChestLoot(4, at + new Vector3(0, -2.5f));
            play.Do("hold S", "wait 3", "release S");
            Assert.Equal(Item.Itemtype.Bone, Bag.ListOfItems[5].itemType);
            Assert.Equal(4, Bag.ListOfItems.Skip(6).Count(i => i != null));
        }

        [Fact]
        public void LootedExtraStatsRollEveryStat_LifestealAndThornsToo()
        {
            using var play = new Play();
            play.Game("wait 1");
            var rolled = Enumerable.Range(0, 2000).Select(_ => { var loot = new Item { itemType = Item.Itemtype.ExtraStatsHolder }; loot.SetItem(Item.Itemtype.ExtraStatsHolder); return loot.extraStat; }).ToList();
            Assert.Contains(rolled, stat => stat.BonusLifesteal > 0);
            Assert.Contains(rolled, stat => stat.BonusThornmail > 0);
        }

        [Fact]
        public void PersonalChestTakesItemsUnlocksTabsAndKeepsThem()
        {
            using var play = new Play();
            play.Game("wait 1", "press Keypad0", "press Tab", "wait 0.1");
            Assert.Contains("? Tab0/ChestSlot3 is not on the screen", play.Do("drag " + Icon("Slots/Slot4") + " Tab0/ChestSlot3", "wait 0.1"));
            Assert.Equal(Item.Itemtype.Healthpot, Bag.ListOfItems[4].itemType);
            play.Do("press Tab", "hold W", "wait 5.7", "release W", "hold A", "wait 8.4", "release A", "press Tab", "wait 0.1",
                "drag " + Icon("Slots/Slot4") + " Tab0/ChestSlot3", "wait 0.1");
            var chest = GameManager.instance.personalPlayerChest;
            Assert.Equal(Item.Itemtype.Healthpot, chest.ItemsInChest[3].itemType);
            Assert.Null(Bag.ListOfItems[4]);
            play.Do("drag " + Icon("Tab0/ChestSlot3") + " Slots/Slot7", "wait 0.1");
            Assert.Equal(Item.Itemtype.Healthpot, Bag.ListOfItems[7].itemType);
            Assert.Null(chest.ItemsInChest[3]);
            Bag.AddItem(new Item { itemType = Item.Itemtype.ChestMod, LvL = 4 });
            play.Do("press Tab", "press Tab", "wait 0.1", "drag " + Icon("Slots/Slot4") + " ChestModSlot1", "wait 0.1", "click TabFront1", "wait 0.1",
                "drag " + Icon("Slots/Slot7") + " Tab1/ChestSlot0", "wait 0.1");
            Assert.Equal(Item.Itemtype.Healthpot, chest.ItemsInChest[16].itemType);
            play.Do("press Escape", "hold S", "wait 7.9", "release S", "hold D", "wait 3.5", "release D", "press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E");
            Assert.NotNull(play.Saved("DataToSave"));
            play.Game("wait 1");
            Assert.Equal(Item.Itemtype.Healthpot, GameManager.instance.personalPlayerChest.ItemsInChest[16].itemType);
        }

        [Fact]
        public void RemovedModClosesItsTab_ItemsFromModSlotsGoOnlyOntoEmptySlots()
        {
            using var play = new Play();
            play.Game("wait 1", "hold W", "wait 5.7", "release W", "hold A", "wait 8.4", "release A");
            var chest = GameManager.instance.personalPlayerChest;
            for (int i = 0; i < 16; i++) chest.AddItem(new Item { itemType = Item.Itemtype.Stone });
            Bag.AddItem(new Item { itemType = Item.Itemtype.ChestMod, LvL = 4 });
            Bag.AddItem(new Item { itemType = Item.Itemtype.ChestMod, LvL = 4 });
            Bag.AddItem(new Item { itemType = Item.Itemtype.Wood });
            var firstMod = Bag.ListOfItems[0];
            play.Do("press Tab", "wait 0.1", "drag " + Icon("Slots/Slot0") + " ChestModSlot1", "drag " + Icon("Slots/Slot1") + " ChestModSlot2", "wait 0.1",
                "drag " + Icon("ChestModSlot1") + " Slots/Slot5", "wait 0.1", "hover " + Icon("Slots/Slot2"), "hold LeftShift", "press Mouse0", "release LeftShift", "wait 0.1");
            Assert.Null(chest.ItemsInChest[16]);
            Assert.Equal(Item.Itemtype.Wood, chest.ItemsInChest[32].itemType);
            var shown = play.Do("drag " + Icon("ChestModSlot2") + " Tab0/ChestSlot3", "wait 0.1", "drag " + Icon("ChestModSlot2") + " Slots/Slot5", "wait 0.1");
            Assert.DoesNotContain("Exception", shown);
            Assert.Equal(Item.Itemtype.Stone, chest.ItemsInChest[3].itemType);
            Assert.Same(firstMod, Bag.ListOfItems[5]);
        }

        [Fact]
        public void DamagePotionBuffShowsAndEnds()
        {
            using var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game("wait 1");
            Bag.AddItem(new Item { itemType = Item.Itemtype.DamagePotion });
            Bag.AddItem(new Item { itemType = Item.Itemtype.ShieldPotion });
            var stats = SceneKit.Find("Player").GetComponent<PlayerStats>();
            var shown = play.Do("press Tab", "wait 0.1", "hover " + Icon("Slots/Slot0"), "press Mouse1", "hover " + Icon("Slots/Slot1"), "press Mouse1",
                "wait 0.1", "hover BuffUiContainer/buffPf(Clone)", "screen", "unhover BuffUiContainer/buffPf(Clone)");
            Assert.Contains("BuffUiContainer/buffPf(Clone)/Icon: image DamageBuff", shown);
            Assert.Contains("Remaining: 30s", shown);
            Assert.Contains("Canvas/Shield: text \"5\"", shown);
            Assert.Equal(4, stats.getDmg());
            shown = play.Do("wait 31", "screen");
            Assert.DoesNotContain("buffPf", shown);
            Assert.Equal(2, stats.getDmg());

            // A buff drunk before the scene is loaded again (U) and one after: the second ends without an exception.
            Bag.AddItem(new Item { itemType = Item.Itemtype.DamagePotion });
            play.Do("press Tab", "press Tab", "wait 0.1", "hover " + Icon("Slots/Slot0"), "press Mouse1", "press Tab", "press U", "wait 2");
            Bag.AddItem(new Item { itemType = Item.Itemtype.DamagePotion });
            shown = play.Do("press Tab", "wait 0.1", "hover " + Icon("Slots/Slot0"), "press Mouse1", "press Tab", "wait 31", "screen");
            Assert.DoesNotContain("Exception", shown);
            Assert.DoesNotContain("buffPf", shown);
        }
    }
}
