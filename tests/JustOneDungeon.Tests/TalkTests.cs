// Tutorial and talk, collections and debug keys, played in the Game scene.
using System.Linq;
using Host;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class TalkTests
    {
        private const string IntoTheHouse = "hold W|wait 5.7|release W|hold D|wait 8.6|release D";

        [Fact]
        public void SignBubblePopupAndTutorialStep()
        {
            using var play = new Play();
            // The first tutorial's cutscene, then the load-save NPC it shows speaks while the player stands by it.
            play.Game("wait 1", "hold S", "wait 1", "release S", "hold D", "wait 9.3", "release D", "hold S", "wait 5.6", "release S", "wait 17", "wait 2.6", "press K");
            var shown = play.Do("hold W", "wait 4.6", "release W", "hold A", "wait 18.5", "release A", "hold W", "wait 3.4", "release W", "wait 0.1", "screen");
            Assert.Contains("Bubble/Text: text \"I write down how far you got, Hero. Esc takes you to the save NPC.\"", shown);
            Assert.DoesNotContain("Bubble", play.Do("hold S", "wait 1.64", "release S", "wait 1.5", "screen"));
            play.Do(("hold D|wait 9.29|release D|" + IntoTheHouse).Split('|'));
            shown = play.Do("hold D", "wait 1.5", "release D", "screen");
            Assert.Contains("PopUpUiPf(Clone)/Body: text \"Esc takes you to the options room.\"", shown);
            shown = play.Do("hold A", "wait 4.5", "release A", "screen", "hold D", "wait 3", "release D", "hold W", "wait 1.5", "release W", "screen");
            Assert.Contains("Canvas/SignUi/Header: text \"Town\"", shown);
            Assert.DoesNotContain("SignUi", play.Do("screen"));
            shown = play.Do("hold W", "wait 3", "release W", "wait 3.5", "screen");
            Assert.Contains("Bubble/Text: text \"This is your experience, Hero.\"", shown);
            Assert.Contains("Names/Name: text \"Noah\"", shown);
            Assert.Contains("UnlockCard/Title: text \"Experience\"", play.Do("wait 2.5", "screen"));
        }

        [Fact]
        public void ItemCollectionUnlocksAndIsKept()
        {
            using var play = new Play();
            var shown = play.Game("wait 1", "press Tab", "click ItemsTabFront", "wait 0.1", "screen");
            Assert.DoesNotContain("image RedPotion", shown);
            shown = play.Do("press Tab", "press Keypad0", "press Tab", "click ItemsTabFront", "wait 0.1", "screen");
            Assert.Contains("ItemsTab/ItemCollections/ItemHolderPf(Clone): image RedPotion", shown);
            Assert.Contains("ItemsTab/ItemCollections/ItemHolderPf(Clone): image SkullKey", shown);
            Assert.Equal(31, shown.Split('\n').Count(l => l.Contains("ItemHolderPf(Clone): image QuestionMark")));
            play.Do(new[] { "press Tab" }.Concat(Play.StartChest).Concat(new[] { "press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E" }).ToArray());
            shown = play.Game("wait 1", "press Tab", "click ItemsTabFront", "wait 0.1", "screen");
            Assert.Contains("ItemHolderPf(Clone): image RedPotion", shown);
        }

        [Fact]
        public void DebugPanelAndKeys()
        {
            using var play = new Play();
            var shown = play.Game("wait 1", "press F2", "type textLvL abc", "type textEnchant 15", "type EnemyInput 14", "screen");
            Assert.Contains("whichLvLText: text \"Current LvL: not viable! (positive Number)\"", shown);
            Assert.Contains("whichEnchantText: text \"Current Enchant: not viable!\"", shown);
            Assert.Contains("WhichEnemyText: text \"Current Enemy: not viable! (between 0, 14)\"", shown);
            shown = play.Do("type textLvL 5", "screen", "click CloseDebug", "press F1", "show Player");
            Assert.Contains("whichLvLText: text \"Current LvL: 5\"", shown);
            Assert.Contains("Player: active at (-30, -1)", shown);
            shown = play.Do("press F2", "click ExitDebugMode", "press F2", "press KeypadMultiply", "press KeypadDivide", "press N", "show Player", "screen");
            Assert.Contains("Player: active at (0.17, -2.97)", shown);
            Assert.Contains("Canvas/Gold: text \"4000\"", shown);
            Assert.Contains("Canvas/Exp: text \"5000\"", shown);
            Assert.Contains("Canvas/Health: text \"11/12\"", shown);
            Assert.Contains("isTrigger=True", play.Do("press I", "show Player"));
        }
    }
}
