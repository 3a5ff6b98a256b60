// Weapon unlocks and artifacts; fragments, the exchange window and the clear-inventory NPC; the main shop.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class MarketTests
    {
        private static PlayerInventory Bag => SceneKit.Find("Player").GetComponent<PlayerInventory>();
        private static PlayerStats Stats => SceneKit.Find("Player").GetComponent<PlayerStats>();
        private static Shop Shop => Object.FindObjectsOfType<Shop>().Single();
        private static List<int> Owned => Bag.artifactsInventory.Select(a => a.whichArtifact).ToList();
        private static string Icon(string slot) => slot + "/ItemUiPf(Clone)";
        private static readonly string[] HoldE = { "hold E", "wait 1.2", "release E", "wait 0.1" };

        /// <summary>Walks up or down, then across, to (x, y) at the player's speed of 0.7 a second.</summary>
        private static string[] Walk(float x, float y)
        {
            var at = SceneKit.Find("Player").transform.position;
            var steps = new List<string>();
            void Go(float by, string plus, string minus)
            {
                if (Mathf.Abs(by) < 0.01f) return;
                var key = by > 0 ? plus : minus;
                steps.AddRange(new[] { "hold " + key, "wait " + (Mathf.Abs(by) / 0.7f).ToString("0.###", CultureInfo.InvariantCulture), "release " + key });
            }
            Go(y - at.y, "W", "S");
            Go(x - at.x, "D", "A");
            return steps.ToArray();
        }

        /// <summary>Walks across to the market door beside the portal and down through it: the player comes in at (0, -30).</summary>
        internal static string[] ToMarket()
        {
            var at = SceneKit.Find("Player").transform.position;
            var across = Walk(-0.75f, at.y);
            return across.Concat(new[] { "hold S", "wait " + ((at.y + 4.95f) / 0.7f).ToString("0.###", CultureInfo.InvariantCulture), "release S" }).ToArray();
        }

        private static string[] AtArtifact(int which) => Walk(-2.25f + 0.5f * which, -28.5f).Concat(HoldE).ToArray();

        /// <summary>Presses the debug key C until the bag holds the wanted artifacts, closing each unlock card.</summary>
        private static void CollectArtifacts(Play play, System.Func<List<int>, bool> enough)
        {
            while (!enough(Owned)) play.Do("press C", "wait 2.6", "press Space", "wait 0.1");
        }

        [Fact]
        public void WeaponUnlockAndThreeArtifactsOnTheHud()
        {
            using var play = new Play();
            play.Game("wait 1", "press KeypadMultiply");
            Stats.LvLUp();
            Stats.LvLUp(); // the level-up NPC's work: the Fists need LvL 2
            play.Do(ToMarket());
            var shown = play.Do(Walk(-1.75f, -31).Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("UnlockCard/Title: text \"Fists can be dropped now!\"", shown);
            Assert.Contains("Canvas/Gold: text \"4950\"", shown);
            Assert.Equal(new[] { 1, 0 }, Shop.weaponUnlocked);
            play.Do("wait 2.6", "press Space");

            CollectArtifacts(play, owned => owned.Contains(0) && owned.Count >= 3);
            int damage = Stats.getDmg();
            var chosen = new[] { 0 }.Concat(Owned.Where(a => a != 0).Take(2)).ToList();
            foreach (var which in chosen) play.Do(AtArtifact(which));
            shown = play.Do("press Tab", "click StatsTabFront", "hover ArtifactUiSlot0", "screen");
            for (int i = 0; i < 3; i++) Assert.Contains($"UiArtifacts/ArtifactUiSlot{i}/Icon: image ArtifactSprites{chosen[i]}", shown);
            Assert.Contains("Content/Body: text \"Effect: + 1000 Damage\"", shown);
            Assert.Contains($"StatsTab/Damage: text \"Damage:\\n{damage + 1000}\"", shown);
        }

        [Fact]
        public void ArtifactsPickedUpHealNothing()
        {
            using var play = new Play();
            play.Game("wait 1", "press N", "press N");
            CollectArtifacts(play, owned => owned.Contains(1));
            Assert.Contains("Canvas/Health: text \"10/12\"", play.Do("screen"));
        }

        [Fact]
        public void UnlockNeedsLevelAndGold_KeptInSave()
        {
            using var play = new Play();
            play.Game(Play.StartChest);
            play.Do(ToMarket());
            var shown = play.Do(Walk(-1.75f, -31).Concat(HoldE).Append("show InteractableText").ToArray());
            Assert.Contains("text= You need to reach LvL 2", shown);
            Stats.LvLUp();
            Stats.LvLUp();
            play.Do("hold D", "wait 0.5", "release D");
            play.Do(Walk(-1.75f, -31).Concat(HoldE).ToArray());
            Assert.Equal(new[] { 1 }, Shop.weaponUnlocked);
            play.Do(new[] { "press KeypadMultiply" }.Concat(HoldE).Concat(new[] { "wait 2.6", "press Space", "press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S" }).Concat(HoldE).ToArray());
            Assert.NotNull(play.Saved("DataToSave"));
            play.Game("wait 1");
            Assert.Equal(new[] { 1, 0 }, Shop.weaponUnlocked);
            play.Do(ToMarket());
            Assert.Contains("text= Already Unlocked!", play.Do(Walk(-1.75f, -31).Append("show InteractableText").ToArray()));
        }

        [Fact]
        public void FourthArtifactRefused_UpgradeTakesThreeArtifacts()
        {
            using var play = new Play();
            play.Game("wait 1");
            play.Do(ToMarket());
            CollectArtifacts(play, owned => owned.Count >= 4);
            var active = Owned.Take(3).ToList();
            foreach (var which in active) play.Do(AtArtifact(which));
            var shown = play.Do(AtArtifact(Owned[3]).Append("show InteractableText").ToArray());
            Assert.Contains("text= The Power of change fates, what to do...", shown);
            Assert.Contains($"UiArtifacts/ArtifactUiSlot0/Icon: image ArtifactSprites{active[0]}", play.Do("screen"));

            Artifact Kept(int which) => Bag.artifactsInventory.Single(a => a.whichArtifact == which);
            Artifact InShop(int which) => SceneKit.Find($"ArtifactSlot{which}/ArtifactPf(Clone)").GetComponent<Artifact>();
            Assert.Contains("Not Enough Artifacts", play.Do(AtArtifact(active[0])));
            Assert.Equal(1, InShop(active[0]).LvL);
            CollectArtifacts(play, _ => active.Any(a => Kept(a).count >= 3));
            var upgraded = active.First(a => Kept(a).count >= 3);
            int count = Kept(upgraded).count;
            play.Do(AtArtifact(upgraded));
            Assert.Equal(2, InShop(upgraded).LvL);
            Assert.Equal(count - 3, Kept(upgraded).count);
        }

        /// <summary>Fills the bag with level-5 helmets, as the dungeon drops them, and hands them to the clear-inventory NPC, times over.</summary>
        private static void ClearForFragments(Play play, int times)
        {
            play.Do(Walk(2.25f, -31));
            for (int i = 0; i < times; i++)
            {
                while (!Bag.isFull()) Bag.AddItem(new Head(5, 0, 0));
                play.Do(HoldE);
            }
        }

        [Fact]
        public void ClearedBagGivesFragmentsForAnimaAndWeaponExchange()
        {
            using var play = new Play();
            play.Game("wait 1", "press Keypad0", "press Tab", "wait 0.1", "drag " + Icon("Slots/Slot0") + " Equipment/Weapon", "press Tab");
            play.Do(ToMarket());
            ClearForFragments(play, 13);
            Assert.Equal(156, Stats.getFragments());
            Assert.Equal(new[] { Item.Itemtype.SkullKey, Item.Itemtype.SkullKey, Item.Itemtype.SkullKey, Item.Itemtype.Healthpot },
                Bag.ListOfItems.Where(i => i != null).Select(i => i.itemType));
            var shown = play.Do(Walk(2.75f, -31).Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("Canvas/Anima: text \"10\"", shown);
            Assert.Equal(56, Stats.getFragments());

            shown = play.Do(Walk(4.25f, -31).Concat(HoldE).Concat(new[] { "click ExchangeWeaponShop/Shop/Bow", "screen" }).ToArray());
            Assert.Contains("ExchangeWeaponShop/Shop/CurrentWeapon: image SpearWeaponSprite", shown);
            Assert.Contains("WeaponNotUnlockedText: text \"This weapon is not unlocked yet!\"", shown);
            shown = play.Do("click ExchangeWeaponShop/Shop/Staff", "click ExchangeButton", "screen", "click CloseButton");
            Assert.Contains("ChangedWeaponText: text \"Weapon Changed!      (-50 Fragments)\"", shown);
            Assert.Equal("StaffWeaponSprite", Bag.ListOfEquipment[2].GetSprite().name);
            Assert.Equal(6, Stats.getFragments());
        }

        [Fact]
        public void FragmentSlotsTakeOnlyWhatIsThere_ExchangeNeedsWeaponAndFragments()
        {
            using var play = new Play();
            play.Game("wait 1");
            play.Do(ToMarket());
            Assert.Contains("Not Enough Fragments", play.Do(Walk(3.25f, -31).Concat(HoldE).ToArray()));
            Assert.Equal(0, Stats.getFragments());
            string[] Exchange() => Walk(4.25f, -31).Concat(HoldE).Concat(new[] { "click ExchangeWeaponShop/Shop/Staff", "click ExchangeButton", "screen", "click CloseButton" }).ToArray();
            Assert.Contains("NoWeaponInInventoryText: text \"Equip a weapon first!\"", play.Do(Exchange()));
            play.Do("press Keypad0", "press Tab", "wait 0.1", "drag " + Icon("Slots/Slot0") + " Equipment/Weapon", "press Tab");
            ClearForFragments(play, 9);
            Assert.Equal(108, Stats.getFragments());
            var shown = play.Do(Walk(3.25f, -31).Concat(HoldE).ToArray()) + play.Do(Walk(3.75f, -31).Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("Canvas/Exp: text \"500\"", shown);
            Assert.Contains("Canvas/Gold: text \"0\"", shown);
            Assert.Equal(8, Stats.getFragments());
            Assert.Contains("NotEnoughFragmentsText: text \"Not enough Fragments!\"", play.Do(Exchange()));
        }

        private static List<Item> Stock => SceneKit.Find("ItemSlots").transform.GetComponentsInChildren<MainShopSlot>().Select(s => s.getItem()).ToList();

        [Fact]
        public void MainShopBuyAndSell()
        {
            using var play = new Play();
            play.Game("wait 1");
            var shown = play.Do(Walk(0, 3.5f).Concat(new[] { "press E", "click ItemSlots/ShopSlot0", "click BuyButton", "screen" }).ToArray());
            Assert.Contains("MainShopWindow/SharedTab/timer: text \"Shop refresh\\nin: 15:5", shown);
            Assert.All(Bag.ListOfItems, Assert.Null);
            var bought = Stock[0];
            Assert.NotNull(bought);
            int price = SceneKit.Find("ShopSlot0").GetComponent<MainShopSlot>().price;
            play.Do("press KeypadMultiply", "click BuyButton", "press Tab", "wait 0.1");
            Assert.Same(bought, Bag.ListOfItems[0]);
            Assert.Null(Stock[0]);
            Assert.Equal(5000 - price, Stats.GetGold());
            shown = play.Do("drag " + Icon("Slots/Slot0") + " SellSlot", "screen", "click SellButton");
            Assert.Contains($"SharedTab/sellPriceText: text \"{bought.GetPrice()} Weds\"", shown);
            Assert.Null(Bag.ListOfItems[0]);
            Assert.Equal(5000 - price + bought.GetPrice(), Stats.GetGold());
        }

        [Fact]
        public void StockKeptInSaveAndRefreshedWhenItsTimeIsUp()
        {
            using var play = new Play();
            play.Game(Play.StartChest.Concat(new[] { "press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E" }).ToArray());
            var saved = Stock.Select(i => i.GetSprite().name).ToList();
            var save = play.Saved("DataToSave");
            int timer = int.Parse(System.Text.RegularExpressions.Regex.Match(save, "\"timerForShop\":(\\d+)").Groups[1].Value);
            Assert.InRange(timer, 940, 960);
            play.Save("DataToSave", save.Replace($"\"timerForShop\":{timer}", "\"timerForShop\":3")); // the rest of the 16 minutes gone by
            play.Game("wait 0.5");
            var loaded = Stock;
            Assert.Equal(saved, loaded.Select(i => i.GetSprite().name));
            play.Do("wait 4");
            var shown = play.Do(Walk(0, 3.5f).Concat(new[] { "press E", "screen" }).ToArray());
            Assert.All(Stock, item => Assert.DoesNotContain(item, loaded));
            Assert.All(Stock, item => Assert.True(item.getLvL() > 0));
            Assert.Contains("timer: text \"Shop refresh\\nin: 15:5", shown);
        }

        [Fact]
        public void StatExtractedFromOneItemAndInsertedIntoAnother()
        {
            using var play = new Play();
            play.Game("wait 1");
            Weapon withStat;
            do withStat = new Weapon(10, 0, 2, 4); while (withStat.extraStat.getStatsString() == ""); // as the dungeon drops them
            Head plain;
            do plain = new Head(10, 0, 0); while (plain.extraStat.getStatsString() != "");
            Bag.AddItem(withStat);
            Bag.AddItem(plain);
            var shown = play.Do(Walk(0, 3.5f).Concat(new[] { "press E", "click Tab2Front", "click ExtractButton", "press Tab", "wait 0.1",
                "drag " + Icon("Slots/Slot1") + " slotToPutInExtract", "click ExtractButton", "screen" }).ToArray());
            Assert.Contains("ExtractError0: text \"This item has no extra stat!\"", shown);
            Assert.Null(Bag.ListOfItems[1]);
            shown = play.Do("drag " + Icon("slotToPutInExtract") + " slotToPutInEquipment", "drag " + Icon("Slots/Slot0") + " slotToPutInExtract",
                "click ExtractButton", "click InsertButton", "screen");
            Assert.Contains("InsertError0: text \"Put an extra stat in the slot!\"", shown);
            Assert.Contains("Finished0: text \"Stat extracted!\"", shown);
            Assert.Equal(Item.Itemtype.ExtraStatsHolder, SceneKit.Find("slotToTakeOutExtract").GetComponent<GeneralItemSlot>().getThisItem().itemType);
            shown = play.Do("drag " + Icon("slotToTakeOutExtract") + " slotToPutInExtraStat", "click InsertButton", "screen",
                "drag " + Icon("slotToTakeOutInsert") + " Slots/Slot5", "wait 0.1");
            Assert.Contains("Finished1: text \"Stat inserted!\"", shown);
            Assert.Same(plain, Bag.ListOfItems[5]);
            Assert.Equal(withStat.extraStat.getStatsString(), plain.extraStat.getStatsString());
            Assert.DoesNotContain(withStat, Bag.ListOfItems);
        }
    }
}
