// Crafting, the bank, gathering and the farm, and the rules they rest on.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class CraftingBankFarmTests
    {
        private static PlayerInventory Bag => SceneKit.Find("Player").GetComponent<PlayerInventory>();
        private static PlayerStats Stats => SceneKit.Find("Player").GetComponent<PlayerStats>();
        private static Vector3 At(string path) => SceneKit.Find(path).transform.position;

        /// <summary>Walks straight to (x, y), first across then up or down, at the player's speed.</summary>
        private static string Walk(Play play, float x, float y)
        {
            var from = At("Player");
            string Leg(string plus, string minus, float d) => d == 0 ? "wait 0" : $"hold {(d > 0 ? plus : minus)}\nwait {Mathf.Abs(d) / 0.7f:0.###}\nrelease {(d > 0 ? plus : minus)}";
            return play.Do((Leg("D", "A", x - from.x) + "\n" + Leg("W", "S", y - from.y)).Split('\n'));
        }

        /// <summary>Uses the item in bag slot k with a right click, as the inventory does.</summary>
        private static string Use(Play play, int slot) => play.Do("press Tab", "wait 0.1", $"hover Slots/Slot{slot}/ItemUiPf(Clone)", "press Mouse1", "wait 0.1", "press Tab");

        [Fact]
        public void HammerRepairsTableRecipeTeachesCraftingTakesTheIngredients()
        {
            using var play = new Play();
            play.Game("wait 1", "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A");
            Assert.Equal(new[] { Item.Itemtype.Stone, Item.Itemtype.Wood }, Bag.ListOfItems.Skip(2).Take(2).Select(i => i.itemType));
            Walk(play, -2.8f, 3f);
            Walk(play, 2f, 3.6f);
            var shown = play.Do("press E", "wait 0.1", "screen");
            Assert.Contains("PressETo/Panel/Text: text \"The crafting table is broken", shown);
            Assert.False(SceneKit.Find("CraftingTableUi").activeSelf);

            Bag.AddItem(new Item { itemType = Item.Itemtype.CraftingTableRepairHammer });
            Bag.AddItem(new Recipe(CraftingTable.GlobalRecipes[2].Item1, CraftingTable.GlobalRecipes[2].Item2));
            Use(play, 4);
            Use(play, 5);
            Assert.Null(Bag.ListOfItems[4]);
            Assert.Null(Bag.ListOfItems[5]);
            Assert.Contains("PressETo/Panel/Text: text \"Press E to open crafting table\"", play.Do("screen"));
            shown = play.Do("press E", "wait 0.1", "click RecipesBack", "screen");
            Assert.Contains("Recipes/RecipeSlot0/RecipePf(Clone)/Text: text \"Stone + Wood = Hoe\"", shown);
            shown = play.Do("click RecipeSlot0/RecipePf(Clone)", "click Craft", "screen");
            Assert.Contains("CraftingSuccessInventory: text \"Crafted, it is in your inventory!\"", shown);
            Assert.Equal(Item.Itemtype.Hoe, Bag.ListOfItems[2].itemType);
            Assert.Equal(3, Bag.ListOfItems.Count(i => i != null));
        }

        [Fact]
        public void CraftRefusedWithoutRecipeOrIngredients_FullBagCraftsIntoTheChest()
        {
            using var play = new Play();
            play.Game("wait 1", "press U", "wait 1");
            Bag.AddItem(new Item { itemType = Item.Itemtype.CraftingTableRepairHammer });
            Bag.AddItem(new Recipe(CraftingTable.GlobalRecipes[3].Item1, CraftingTable.GlobalRecipes[3].Item2));
            Use(play, 0);
            Use(play, 1);
            Walk(play, 0, 3);
            Walk(play, 2, 3.6f);
            Assert.Contains("NoRecipeSelectedError: text", play.Do("press E", "wait 0.1", "click Craft", "screen"));
            Bag.AddItem(new Item { itemType = Item.Itemtype.Stone });
            var shown = play.Do("click RecipesBack", "click RecipeSlot0/RecipePf(Clone)", "click Craft", "screen");
            Assert.Contains("Workbench/Ingredient0/Icon: image BlueHerb", shown);
            Assert.Contains("NotEnoughResourcesError: text", shown);
            Assert.Equal(Item.Itemtype.Stone, Bag.ListOfItems[0].itemType);
            Bag.AddItem(new Item { itemType = Item.Itemtype.BlueHerb });
            while (!Bag.isFull()) Bag.AddItem(new Item { itemType = Item.Itemtype.Wood });
            Assert.Contains("CraftingSuccessChest: text", play.Do("click Craft", "screen"));
            Assert.Equal(14, Bag.ListOfItems.Count(i => i != null));
            Assert.Equal(Item.Itemtype.Healthpot, GameManager.instance.personalPlayerChest.ItemsInChest[0].itemType);
            play.Do("press Escape", "wait 0.1");
            Assert.False(SceneKit.Find("CraftingTableUi").activeSelf);
        }

        [Fact]
        public void ARecipeLearnedAgainTakesNoSecondSlot_AlsoAfterALoad_TheOpenTableLocksShooting()
        {
            using var play = new Play();
            play.Game("wait 1");
            Bag.AddItem(new Item { itemType = Item.Itemtype.CraftingTableRepairHammer });
            for (int i = 0; i < 2; i++) Bag.AddItem(new Recipe(CraftingTable.GlobalRecipes[3].Item1, CraftingTable.GlobalRecipes[3].Item2));
            for (int i = 0; i < 3; i++) Use(play, i);
            Walk(play, 0, 3);
            Walk(play, 2, 3.6f);
            var shown = play.Do("press E", "wait 0.1", "click RecipesBack", "screen");
            Assert.Contains("Recipes/RecipeSlot0/RecipePf(Clone)/Text", shown);
            Assert.DoesNotContain("Recipes/RecipeSlot1/RecipePf(Clone)", shown);
            Assert.False(GameManager.instance.getShootLock());
            play.Do("press E", "wait 0.1");
            Assert.True(GameManager.instance.getShootLock());

            // A new start on the saved game (the reset saves it): the learned recipe is no longer offered, and learning it again adds no slot.
            play.Do("press F", "wait 1.2");
            play.Game("wait 1");
            Assert.DoesNotContain(CraftingTable.GlobalRecipes[3], SceneKit.Find("CraftingTable").GetComponent<CraftingTable>().GetRecipesNotUsed());
            Bag.AddItem(new Recipe(CraftingTable.GlobalRecipes[3].Item1, CraftingTable.GlobalRecipes[3].Item2));
            Use(play, 0);
            Assert.NotNull(SceneKit.Find("Recipes/RecipeSlot0/RecipePf(Clone)"));
            Assert.Null(SceneKit.Find("Recipes/RecipeSlot1/RecipePf(Clone)"));
        }

        /// <summary>Unlocks the bank at level 20 and stands in it with its window open.</summary>
        private static string OpenBank(Play play)
        {
            Walk(play, -5.2f, 2.8f);
            var shown = play.Do("hold E", "wait 1.2", "release E", "screen");
            for (int i = 0; i < 20; i++) Stats.LvLUp();
            Walk(play, -5.2f, 2f);
            Walk(play, -5.2f, 2.8f);
            play.Do("hold E", "wait 1.2", "release E");
            Walk(play, -5.2f, 3.7f);
            Walk(play, -4, 3.7f);
            return shown + play.Do("press E", "wait 0.1", "screen");
        }

        [Fact]
        public void BankOpensAtLevel20_DepositAndWithdrawMoveGold()
        {
            using var play = new Play();
            play.Game("wait 1", "press KeypadMultiply");
            var shown = OpenBank(play);
            Assert.Contains("InteractableText: text \" You need to reach LvL 20\"", shown);
            Assert.Contains("BankUi/Weds: text \"0\"", shown);
            Assert.False(GameManager.instance.getShootLock());
            Assert.Contains("Canvas/Gold: text \"5000\"", play.Do("screen"));
            shown = play.Do("type MoneyInput 1000", "click Deposit", "type MoneyInput 300", "click Withdraw", "screen");
            Assert.Contains("BankUi/Weds: text \"700\"", shown);
            Assert.Contains("Canvas/Gold: text \"4300\"", shown);
            shown = play.Do("type MoneyInput 99999", "click Deposit", "screen");
            Assert.Contains("text \"Not enough weds!\"", shown);
            Assert.Contains("text \"Invalid Input\"", play.Do("type MoneyInput lots", "click Deposit", "screen"));
            Assert.Contains("BankUi/Weds: text \"700\"", play.Do("screen"));
            shown = play.Do("type MoneyInput -99999", "click Withdraw", "type MoneyInput -99999", "click Deposit", "screen");
            Assert.Contains("BankUi/Weds: text \"700\"", shown);
            Assert.Contains("Canvas/Gold: text \"4300\"", shown);
            play.Do("press E", "wait 0.1");
            Assert.True(GameManager.instance.getShootLock());
        }

        /// <summary>A boss from the debug panel (its BossOn button switches bosses on), killed by what the scripts call when its health runs out.</summary>
        private static string KillBoss(Play play)
        {
            SceneKit.Find("DebugClass").GetComponent<DebugClass>().ChangeBoss(true);
            play.Do("press F2", "type EnemyInput 0", "click SpawnEnemy", "press F2");
            SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)").GetComponent<Enemy>().Die(true);
            var shown = play.Do("wait 2.6", "screen", "press P", "wait 0.1");
            Assert.False(SceneKit.Find("UnlockCard").activeSelf);
            return shown;
        }

        [Fact]
        public void LoanRepaidAfterABoss_ItemsTakenWhenGoldIsShort_InterestOnSavings()
        {
            using var play = new Play();
            play.Game("wait 1", "press KeypadMultiply", "press Keypad0", "wait 10.5");
            OpenBank(play);
            var shown = play.Do("type MoneyInput 2000", "click Withdraw", "type MoneyInput 4000", "click Withdraw", "screen");
            Assert.Contains("BankUi/Weds: text \"-2000\"", shown);
            Assert.Contains("BankUi/TakenALoan: text", shown);
            Assert.Contains("text \"Loan is too big for you!\"", shown);
            Assert.Contains("Canvas/Gold: text \"7000\"", shown);
            Assert.Contains("text \"You still have an ongoing loan in the bank!\"", play.Do("press F", "screen"));

            play.Do(Enumerable.Repeat("press KeypadDivide", 6).ToArray());
            shown = KillBoss(play);
            Assert.Contains("The banker has taken 1000 weds and ", shown);
            Assert.True(Stats.GetGold() < 1000);
            Assert.True(Bag.ListOfItems.Count(i => i != null) < 5);
            Assert.Contains("BankUi/Weds: text \"-1000\"", play.Do("screen"));
            play.Do(new[] { "press KeypadMultiply" }.Concat(Enumerable.Repeat("press KeypadDivide", 4)).ToArray());
            shown = KillBoss(play);
            Assert.Contains("The banker has taken 1000 weds from you since you did not pay them back!", shown);
            Assert.True(Stats.GetGold() < 1000);
            Assert.DoesNotContain("TakenALoan", play.Do("screen"));

            play.Do("press KeypadMultiply", "type MoneyInput 1000", "click Deposit");
            KillBoss(play);
            int interest = IndividualPlayerProgress.Instance.currentProgress.Damage;
            Assert.True(interest >= 40);
            Assert.Contains($"BankUi/Weds: text \"{1000 + interest}\"", play.Do("screen"));
        }

        private static void Equip(Play play, Item.Itemtype type)
        {
            int k = System.Array.FindIndex(Bag.ListOfItems, i => i?.itemType == type);
            play.Do("press Tab", "wait 0.1", $"drag Slots/Slot{k}/ItemUiPf(Clone) Equipment/Weapon", "press Tab");
        }

        /// <summary>Stands beside the resource at PATH, on the given side, and swings the tool in hand at it for some seconds.</summary>
        private static Resource Swing(Play play, string path, float side, float seconds)
        {
            var at = At(path);
            Walk(play, at.x + side, at.y);
            play.Do($"mouse {at.x} {at.y}", "hold Mouse0", $"wait {seconds}", "release Mouse0");
            return SceneKit.Find(path).GetComponent<Resource>();
        }

        private static int Count(Item.Itemtype type) => Bag.ListOfItems.Count(i => i?.itemType == type);

        [Fact]
        public void PickaxeAxeAndHoeGatherStoneWoodAndHerbs_TheAxeLeavesTheRock_TheRockComesBack()
        {
            using var play = new Play();
            play.Game();
            float loaded = Time.time - 1.6f;
            play.Do("wait 1", "press F2", "click AddWeapon10", "click AddWeapon9", "click AddWeapon11", "press F2", "wait 150");
            Equip(play, Item.Itemtype.Axe);
            var rock = Swing(play, "ResourceManager/StoneResourcePf(Clone)", 0.6f, 5);
            Assert.Contains("resourceState=6 ", SceneKit.Show(rock.gameObject));
            Equip(play, Item.Itemtype.Pickaxe);
            Swing(play, "ResourceManager/StoneResourcePf(Clone)", 0.6f, 12);
            Assert.Equal(1, Count(Item.Itemtype.Stone));
            Equip(play, Item.Itemtype.Axe);
            Swing(play, "ResourceManager/TreeResourcePf(Clone)", -0.6f, 12);
            Assert.Equal(1, Count(Item.Itemtype.Wood));
            Assert.Null(SceneKit.Find("ResourceManager/StoneResourcePf(Clone)"));
            Walk(play, At("Player").x, 0.8f);
            Equip(play, Item.Itemtype.Hoe);
            Swing(play, "ResourceManager/HerbResourcePf(Clone)", 0.7f, 12);
            Assert.Equal(1, Count(Item.Itemtype.BlueHerb));

            play.Do($"wait {loaded + 299 - Time.time:0.#}");
            var rocks = SceneKit.Find("ResourceManager").transform.Cast<Transform>().Where(t => t.name == "StoneResourcePf(Clone)").ToList();
            Assert.Single(rocks);
            Assert.Contains("resourceState=6 ", SceneKit.Show(rocks[0].gameObject));
        }

        [Fact]
        public void CowsWanderInsideTheWalls_NunchucksGetMeatFromAFleeingCow()
        {
            using var play = new Play();
            play.Game("wait 1", "press F2", "click AddWeapon5", "press F2", "wait 150");
            // Five minutes of wandering: each cow stays inside the town's walls (their inner sides at x ±7.5 and y ±5.5).
            for (int i = 0; i < 60; i++)
            {
                var cows = SceneKit.Find("ResourceManager").transform.Cast<Transform>().Where(t => t.name == "CowResourcePf(Clone)").ToList();
                Assert.All(cows, c => Assert.True(Mathf.Abs(c.position.x) < 7.5f && Mathf.Abs(c.position.y) < 5.5f, c.position.ToString()));
                play.Do("wait 5");
            }
            Equip(play, Item.Itemtype.Weapon);
            Walk(play, At("Player").x, 0.8f);
            Walk(play, At("ResourceManager/CowResourcePf(Clone)").x, At("ResourceManager/CowResourcePf(Clone)").y + 0.5f);
            play.Do("hold LeftControl");
            for (int step = 0; step < 60 && Count(Item.Itemtype.Rawmeat) == 0; step++)
            {
                Vector2 cow = At("ResourceManager/CowResourcePf(Clone)"), to = cow - (Vector2)At("Player");
                var keys = (Mathf.Abs(to.x) > 0.3f ? (to.x > 0 ? "D " : "A ") : "") + (Mathf.Abs(to.y) > 0.3f ? (to.y > 0 ? "W" : "S") : "");
                play.Do($"mouse {cow.x} {cow.y}", keys == "" ? "wait 0" : "hold " + keys, "wait 0.25", keys == "" ? "wait 0" : "release " + keys);
            }
            play.Do("release LeftControl");
            Assert.Equal(1, Count(Item.Itemtype.Rawmeat));
            Assert.Contains("isDead=True", SceneKit.Show(SceneKit.Find("ResourceManager/CowResourcePf(Clone)")));
        }

        private static int FarmRocks() => SceneKit.Find("ResourceManager").transform.Cast<Transform>()
            .Count(t => t.name == "StoneResourcePf(Clone)" && Vector2.Distance(t.position, new Vector2(18, -20)) < 1.5f);

        [Fact]
        public void FarmUnlocksAtLevel20_GrowsTheStonePutInIt_RefusesAWeapon()
        {
            using var play = new Play();
            play.Game("wait 1", "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A");
            Walk(play, -2, -4.2f);
            var shown = play.Do("hold E", "wait 1.2", "release E", "hold S", "wait 1.5", "release S", "screen");
            Assert.Contains("InteractableText: text \" You need to reach LvL 20\"", shown);
            Assert.True(SceneKit.Find("FarmFence").activeSelf);
            Assert.InRange(At("Player").y, -4.7f, -4f);

            for (int i = 0; i < 20; i++) Stats.LvLUp();
            Walk(play, -2, -3.2f);
            Walk(play, -2, -4.2f);
            play.Do("hold E", "wait 1.2", "release E", "hold S", "wait 1.5", "release S");
            Assert.False(SceneKit.Find("FarmFence").activeSelf);
            Assert.InRange(At("Player").y, -23f, -21f);
            Walk(play, 20, -18.2f);
            play.Do("press E", "wait 0.1");
            Assert.False(GameManager.instance.getShootLock()); // the open farm window holds the weapons, the closed one frees them
            play.Do("press E", "wait 0.1");
            Assert.True(GameManager.instance.getShootLock());
            play.Do("press Tab", "press E", "wait 0.1", "drag Slots/Slot1/ItemUiPf(Clone) FarmSlot1", "drag Slots/Slot2/ItemUiPf(Clone) FarmSlot0", "wait 0.1");
            Assert.False(GameManager.instance.getShootLock());
            Assert.Equal(Item.Itemtype.Weapon, Bag.ListOfItems[1].itemType);
            Assert.Null(Bag.ListOfItems[2]);
            Assert.Contains("FarmUi/Growing0: image Stone", play.Do("screen"));
            play.Do("wait 31");
            Assert.Equal(1, FarmRocks());
            play.Do("drag FarmSlot0/ItemUiPf(Clone) Slots/Slot2", "wait 31");
            Assert.Equal(Item.Itemtype.Stone, Bag.ListOfItems[2].itemType);
            Assert.Equal(1, FarmRocks());
        }
    }
}
