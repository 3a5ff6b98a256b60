// Quests, achievements and gates, and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using Host;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class QuestTests
    {
        private static PlayerInventory Bag => SceneKit.Find("Player").GetComponent<PlayerInventory>();
        private static QuestsTable Table => SceneKit.Find("QuestsTable").GetComponent<QuestsTable>();
        /// <summary>From the spot before the dungeon portal, where L leaves the player, up to the start and on to the quest table.</summary>
        private static readonly string[] ToTable = { "hold W", "wait 3.57", "release W", "hold A", "wait 2.86", "release A", "hold W", "wait 5", "release W", "press E", "wait 0.1" };
        private const string Entry = "QuestContainer/QuestTableUiPf(Clone)";

        /// <summary>Waits out each unlock card and presses a key to close it.</summary>
        private static void Dismiss(Play play)
        {
            while (SceneKit.Find("AnimationUi/UnlockCard").activeSelf) play.Do("wait 2.6", "press K", "wait 0.1");
        }

        [Fact]
        public void TutorialQuestsAtTheTable_TalkCountsAndPaysTheBounty()
        {
            using var play = new Play();
            play.Game("wait 1", "hold S", "wait 1", "release S", "hold D", "wait 9.3", "release D", "hold S", "wait 5.6", "release S", "wait 17");
            Assert.Contains("QuestsHolder/PlayerUiQuestPf(Clone)/Panel/QuestName: text \"Talk to Iwan\"", play.Do("screen"));
            Dismiss(play);
            var shown = play.Do("hold A", "wait 0.5", "release A", "hold W", "wait 9.9", "release W", "hold A", "wait 13.1", "release A", "hold W", "wait 3", "release W",
                "hold D", "wait 1.2", "release D", "hold S", "wait 0.4", "release S", "press E", "wait 0.1", "screen");
            Assert.Contains("questName: text \"Where is Gorgon\"", shown);
            Assert.Contains("questName: text \"Protect the town!\"", shown);
            Assert.Contains("CanCompleteQuestMarker: image", shown);
            shown = play.Do("click CompleteQuest", "wait 0.1", "click " + Entry + "#1", "wait 0.1", "screen");
            Assert.Contains("QuestCompletePf(Clone)/Bounty/Text: text \"Bounty: 1xrepair hammer\"", shown);
            Assert.DoesNotContain("questName: text \"Talk to Iwan\"", shown);
            Assert.Contains("PlayerUiQuestPf(Clone)/Panel/QuestName: text \"Where is Gorgon\"", shown);
            Assert.Contains(Bag.ListOfItems, i => i != null && i.itemType == Item.Itemtype.CraftingTableRepairHammer);
            Dismiss(play);
            play.Do("hold A", "wait 4.05", "release A", "hold S", "wait 10.5", "release S");
            Dismiss(play);
            play.Do("hold W", "wait 9.8", "release W", "hold D", "wait 4.05", "release D", "press E", "wait 0.1", "click CompleteQuest", "wait 0.1");
            Assert.Contains(Bag.ListOfItems, i => i != null && i.itemType == Item.Itemtype.Recipe);
            Assert.Single(Table.Quest, q => q != null);
        }

        [Fact]
        public void QuestsCountByType_OnlyTheActiveOne_ThirdCompletionOffersANewQuest_FifthIsNotTaken()
        {
            using var play = new Play();
            play.Game("wait 1");
            var quests = QuestsManager.Instance;
            var kill = new KillEnemiesQuest("Kill", "", new List<Item> { new Item { itemType = Item.Itemtype.Healthpot } }, 2);
            var other = new KillEnemiesQuest("Other", "", new List<Item>(), 1);
            quests.addQuest(other);
            quests.addQuestAndSelectIt(kill);
            Assert.DoesNotContain("CanCompleteQuestMarker", play.Do("screen"));
            Assert.Contains("CanCompleteQuestMarker", play.Do("press L", "wait 0.1", "press L", "wait 0.1", "screen"));
            Assert.False(other.checkIfCanComplete(true));
            play.Do(ToTable);
            play.Do("click CompleteQuest", "wait 0.1");
            Assert.Contains(Bag.ListOfItems, i => i != null && i.itemType == Item.Itemtype.Healthpot);

            var wood = new CollectWoodQuest("Wood", "", new List<Item>(), 2);
            quests.addQuestAndSelectIt(wood);
            Bag.AddItem(new Item { itemType = Item.Itemtype.Wood });
            play.Do("wait 0.1", "click CompleteQuest", "wait 0.1");
            Assert.Contains(Table.Quest, q => q?.thisQuest == wood);
            Bag.AddItem(new Item { itemType = Item.Itemtype.Wood });
            play.Do("wait 0.1", "click CompleteQuest", "wait 0.1");
            Assert.DoesNotContain(Table.Quest, q => q?.thisQuest == wood);
            Assert.DoesNotContain(Bag.ListOfItems, i => i != null && i.itemType == Item.Itemtype.Wood);

            var boss = new KillBossesQuest("Boss", "", new List<Item>(), 1);
            quests.addQuestAndSelectIt(boss);
            for (int i = 0; i < 8; i++) play.Do("press L", "wait 0.1");
            Assert.False(boss.checkIfCanComplete(true));
            play.Do("press L", "wait 0.1");
            Dismiss(play);
            play.Do(ToTable);
            Assert.Contains("questName: text \"Mining for Iwan\"", play.Do("click CompleteQuest", "wait 0.1", "screen"));

            while (Table.Quest.Any(q => q == null)) quests.addQuest(new CollectHerbsQuest("Herbs", "", new List<Item>(), 1, 0));
            var fifth = new MiningQuest("Fifth", "", new List<Item>(), 1, 0);
            quests.addQuest(fifth);
            Assert.DoesNotContain(Table.Quest, q => q.thisQuest == fifth);
            Assert.Equal(4, SceneKit.Find("QuestContainer").transform.childCount);
        }

        [Fact]
        public void StatuesCountAndUnlock_AllUnlockedOpenTheirGate()
        {
            using var play = new Play();
            play.Game("wait 1");
            for (int i = 0; i < 9; i++) play.Do("press L", "wait 0.1");
            Assert.Contains("achievementText=Dungeon Conqueror\n9/10 Dungeon Levels Reached", play.Do("show DungeonLvLAchievement"));
            play.Do("press L", "wait 0.1");
            Dismiss(play);
            Bag.AddItem(new Item { itemType = Item.Itemtype.AnimaPile });
            play.Do("press Tab", "wait 0.1", "hover Slots/Slot0/ItemUiPf(Clone)", "press Mouse1", "wait 0.1");
            Dismiss(play);
            Assert.Contains("achievementText=Master Of Anima Unlocked", play.Do("show AnimaReachedAchievement"));
            QuestsManager.Instance.addQuestAndSelectIt(new TalkToNpcQuest("Iwan", "", new List<Item>(), 33));
            play.Do("hold W", "wait 3.57", "release W", "hold A", "wait 7.14", "release A", "hold S", "wait 4.3", "release S", "hold W", "wait 10.9", "release W",
                "hold D", "wait 2.86", "release D");
            Dismiss(play);
            play.Do("hold D", "wait 1", "release D", "hold S", "wait 0.3", "release S", "press E", "wait 0.1");
            Assert.Contains("achievementText=Very Talkative Unlocked", play.Do("show TalkToEveryNpcAchievement"));
            Assert.NotNull(SceneKit.Find("AchievementGate"));
            play.Do("click CompleteQuest", "wait 1.1");
            Assert.Null(SceneKit.Find("AchievementGate"));
        }

        [Fact]
        public void GatesStayShutWithoutTheirKeyOrChest_OpenWithIt_StayOpenAfterSaveAndLoad()
        {
            using var play = new Play();
            Assert.Contains("Player: active at (0, 0)", play.Game("wait 1", "press Escape", "wait 0.1", "show Player"));
            play.Do(Play.StartChest.Append("wait 0.1").ToArray());
            Assert.Null(SceneKit.Find("StartChestGate"));
            var shown = play.Do("hold D", "wait 4.86", "release D", "hold S", "wait 5", "release S", "screen");
            Assert.Contains("text \"Needs a blue key\"", shown);
            Assert.NotNull(SceneKit.Find("BlueGate"));
            Bag.AddItem(new Item { itemType = Item.Itemtype.BlueKey });
            play.Do("hold W", "wait 0.3", "release W", "hold S", "wait 0.5", "release S", "wait 0.1");
            Assert.Null(SceneKit.Find("BlueGate"));
            Assert.DoesNotContain(Bag.ListOfItems, i => i?.itemType == Item.Itemtype.BlueKey);
            play.Do("press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E");
            play.Game("wait 1");
            Assert.Null(SceneKit.Find("BlueGate"));
            Assert.Null(SceneKit.Find("StartChestGate"));
            Assert.NotNull(SceneKit.Find("GreenGate"));
        }
    }
}
