// The upgrade shop, the level-up and heal NPCs, the anima shop, the reset and the high score, played in the Game scene's town.
using System;
using System.Linq;
using Host;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class ShopTests
    {
        private static PlayerStats Stats => SceneKit.Find("Player").GetComponent<PlayerStats>();

        /// <summary>Holds E (with Shift or Ctrl if given) long enough to interact, then lets go.</summary>
        internal static string[] Interact(string mod = null) => mod == null
            ? new[] { "hold E", "wait 1.2", "release E", "wait 0.1" }
            : new[] { "hold " + mod, "hold E", "wait 1.2", "release E", "release " + mod, "wait 0.1" };

        /// <summary>Walks from where the player stands to (x, y): first across, then up or down.</summary>
        private static void Walk(Play play, float x, float y)
        {
            var at = SceneKit.Find("Player").transform.position;
            string Leg(string plus, string minus, float d) => Math.Abs(d) < 0.01f ? "wait 0" : $"hold {(d > 0 ? plus : minus)}\nwait {Math.Abs(d) / 0.7f:0.00}\nrelease {(d > 0 ? plus : minus)}";
            play.Do((Leg("D", "A", x - at.x) + "\n" + Leg("W", "S", y - at.y)).Split('\n'));
        }

        [Fact]
        public void LevelUpAtNpcThenBuyCrit()
        {
            using var play = new Play();
            play.Game("wait 1", "press KeypadMultiply");
            Walk(play, -0.98f, -0.42f);
            var shown = play.Do(Interact("LeftControl").Append("screen").ToArray());
            Assert.Equal(19, Stats.getLvL());
            Assert.Contains("InteractableText: text \"To Increase LvL by 1 for 640 Exp\"", shown);
            Assert.Contains("Canvas/Exp: text \"42\"", shown);
            Walk(play, -0.98f, 0.7f);
            Assert.Contains("text \"To Upgrade Your Crit chance by +0.1% for 10 Gold\"", play.Do("screen"));
            shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("Canvas/Gold: text \"4990\"", shown);
            Assert.Contains("text \"To Upgrade Your Crit chance by +0.1% for 15 Gold\"", shown);
            Assert.Equal(0.1f, Stats.getCrit(), 3);
        }

        [Fact]
        public void HealForGold_RefusedWithoutGold_ShiftBuysTen_PriceGrows()
        {
            using var play = new Play();
            play.Game(new[] { "wait 1" }.Concat(Enumerable.Repeat(new[] { "press N", "wait 0.1" }, 7).SelectMany(c => c)).ToArray());
            Walk(play, 0.98f, -0.42f);
            var shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("Canvas/Health: text \"11/12\"", shown);
            Assert.Contains("text \"To Heal by 6 for 1 Gold\"", shown);
            shown = play.Do(new[] { "press N", "wait 0.1" }.Concat(Interact()).Append("screen").ToArray());
            Assert.Contains("Canvas/Health: text \"10/12\"", shown);
            Assert.Contains("HoldKeyUI/RedBackGround: image", shown);

            Walk(play, 0.98f, 0.7f);
            Walk(play, 3.75f, 0.7f);
            shown = play.Do(new[] { "wait 0.5" }.Concat(Interact()).Append("screen").ToArray());
            Assert.Contains("HoldKeyUI/RedBackGround: image", shown);
            Assert.Equal(0, Stats.getDmg());
            shown = play.Do(new[] { "press KeypadMultiply" }.Concat(Interact("LeftShift")).Append("screen").ToArray());
            Assert.Contains("Canvas/Gold: text \"4990\"", shown);
            Assert.Contains("text \"To Upgrade Your Damage by 1 for 1 Gold\"", shown);
            Assert.Equal(10, Stats.getDmg());
            shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("Canvas/Gold: text \"4989\"", shown);
            Assert.Contains("text \"To Upgrade Your Damage by 1 for 4 Gold\"", shown);
        }

        [Fact]
        public void ResetPaysAnimaGivesRewardsAndSaves()
        {
            using var play = new Play();
            play.Game("wait 1", "press F", "wait 1.2");
            // As saved by a player who reached dungeon level 102 and has not reset yet.
            var save = play.Saved("DataToSave").Split('\n');
            save[0] = save[0].Replace("\"resetAnima\":0", "\"resetAnima\":6").Replace("\"resetAnimaMod\":1", "\"resetAnimaMod\":3")
                .Replace("\"maxDungeonLvlReached\":1,", "\"maxDungeonLvlReached\":102,").Replace("\"MadeProgress\":false", "\"MadeProgress\":true");
            play.Save("DataToSave", string.Join("\n", save));
            var shown = play.Game("wait 1", "press KeypadMultiply", "wait 0.1", "press F", "wait 1.2", "screen");
            Assert.Contains("Canvas/Anima: text \"6\"", shown);
            Assert.Contains("Canvas/Gold: text \"0\"", shown);
            Assert.Contains("BLUE KEY", shown);
            Assert.Contains(" SkillPoints=1 ", play.Do("show Player"));
            Assert.Equal(3, SceneKit.Find("Player").GetComponent<PlayerInventory>().ListOfItems.Count(i => i?.itemType == Item.Itemtype.BlueKey));
            var saved = play.Saved("DataToSave");
            Assert.Contains("\"anima\":6,", saved);
            Assert.Contains("\"resetAnima\":0,", saved);
            Assert.Contains("\"resetCounter\":2,", saved);
            Assert.Contains("\"dungeonToUnlock\":103,", saved);
            // A reset that reached no new level brings no reward again.
            while (SceneKit.Find("AnimationUi/UnlockCard").activeSelf) play.Do("wait 2.6", "press K", "wait 0.1");
            Assert.DoesNotContain("BLUE KEY", play.Do("press F", "wait 1.2", "screen"));
        }

        [Fact]
        public void AnimaUpgradesBought_RefusedWithoutAnima_KeptByReset()
        {
            using var play = new Play();
            play.Game("wait 1", "press KeypadMultiply");
            Walk(play, -0.98f, -0.42f);
            play.Do(Interact());
            SceneKit.Find("Player").GetComponent<PlayerInventory>().AddItem(new Item { itemType = Item.Itemtype.AnimaPile });
            play.Do("press Tab", "wait 0.1", "hover Slots/Slot0/ItemUiPf(Clone)", "press Mouse1", "wait 0.1", "press Tab");
            Assert.Equal(100, Stats.getAnima());
            play.Do("wait 2.6", "press Space"); // the anima statue's card
            Walk(play, -2.25f, 2.5f);
            play.Do(Interact());
            Walk(play, -0.75f, 2.5f);
            var shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("Canvas/Health: text \"47/47\"", shown);
            Assert.Contains("text \"To Upgrade Your AbilityPower Permanently by 2 for 7 Anima\"", shown);
            Walk(play, 2.25f, 2.5f);
            shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("text \"To Upgrade so Tortaren does not cost any Gold anymore for 1000 Anima\"", shown);
            Assert.Contains("HoldKeyUI/RedBackGround: image", shown);
            Assert.Contains("Canvas/Anima: text \"90\"", shown);

            shown = play.Do("press F", "wait 1.2", "screen", "show LvLUpNpc", "show UpgradeAnimaHealth");
            Assert.Contains("Canvas/Anima: text \"90\"", shown);
            Assert.Contains("Canvas/Gold: text \"0\"", shown);
            Assert.Contains("Canvas/Health: text \"37/37\"", shown);
            Assert.Equal(0, Stats.getLvL());
            Assert.Equal(2, Stats.GetAbilityPower());
            Assert.Contains("expNeeded=10 ", shown);
            Assert.Contains("price=7 ", shown);

            // A new start on that save: the slots offer their next price, a reset keeps the buys, the load spot shows no prompt.
            shown = play.Game("screen", "show UpgradeAnimaHealth", "press F", "wait 1.2", "screen");
            Assert.DoesNotContain("InteractableText: text \"To ", shown);
            Assert.Contains("price=7 ", shown);
            Assert.Contains("Canvas/Health: text \"37/37\"", shown);
            Assert.Equal(2, Stats.GetAbilityPower());
        }

        [Fact]
        public void HighScoreKeptAcrossResetAndNewStart_ResetNeedsLevel101()
        {
            using var play = new Play();
            play.Game("wait 1", "press L", "press L", "press L", "wait 0.5", "press KeypadMultiply", "wait 2.6", "press Space"); // the kill statue's card
            Walk(play, -0.98f, -2.1f);
            Assert.Contains("3 was the Highest you have reached!", play.Do(Interact().Append("screen").ToArray()));
            Walk(play, 0.98f, -2.1f);
            var gold = Stats.GetGold();
            var shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("InteractableText: text \" You need to reach Dungeon LvL 101\"", shown);
            Assert.Equal(gold, Stats.GetGold());
            play.Do("press F", "wait 1.2");
            Walk(play, -0.98f, -2.1f);
            Assert.Contains("3 was the Highest you have reached!", play.Do(Interact().Append("screen").ToArray()));
            play.Game("wait 1");
            Walk(play, -0.98f, -2.1f);
            Assert.Contains("3 was the Highest you have reached!", play.Do(Interact().Append("screen").ToArray()));
        }
    }
}
