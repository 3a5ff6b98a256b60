// The Game scene's quests, achievements and gates: the quest table's window and its quest prefab, the player's quest
// on the HUD, Iwan and Gorgon whom quests send the player to, the achievement statues under AchievementManager with
// their gate, and the gates that keys, the hammer and the start chest open under BlockingObjectManager.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void Quests(Transform canvas, QuestsTable table, Dictionary<Type, Component> scripts)
        {
            var manager = (QuestsManager)scripts[typeof(QuestsManager)];
            var window = Obj("QuestsTableUi", canvas);
            Text("Title", window.transform, "Mission Table");
            var container = Obj("QuestContainer", window.transform);
            var noQuests = Text("NoQuestsAvailable", window.transform, "No quests available");
            Button("CompleteQuest", window.transform, "Complete quest", manager.TryCompleteQuest);
            window.SetActive(false);
            var entry = GameObject.CreatePrefab("QuestTableUiPf", typeof(Image), typeof(Button));
            var ui = entry.AddComponent<UiTableQuest>();
            foreach (var text in new[] { "questName", "questDescription", "questBounty" }) Set(ui, text, Text(text, entry.transform, ""));
            foreach (var mark in new[] { "chosen", "CanCompleteQuest" })
            {
                var image = Obj(mark, entry.transform, typeof(Image));
                Text("Text", image.transform, mark == "chosen" ? "Chosen" : "Can complete");
                image.SetActive(false);
                Set(ui, mark, image.transform);
            }
            entry.GetComponent<Button>().onClick.AddListener(ui.OnClick);
            Set(table, "QuestsTableUi", window.transform);
            Set(table, "QuestContainer", container.transform);
            Set(table, "QuestTableUiPf", entry.transform);

            var holder = Obj("QuestsHolder", canvas);
            var marker = Obj("CanCompleteQuestMarker", holder.transform, typeof(Image));
            Text("Text", marker.transform, "Quest done: deliver it at the mission table");
            var playerQuest = GameObject.CreatePrefab("PlayerUiQuestPf", typeof(Image), typeof(PlayerQuestUi));
            Text("QuestName", Obj("Panel", playerQuest.transform).transform, "");
            var complete = GameObject.CreatePrefab("QuestCompletePf", typeof(Image));
            Text("Text", Obj("Bounty", complete.transform).transform, "");
            Text("Text", Obj("Name", complete.transform).transform, "");
            Set(manager, "UiQuestsHolder", holder.transform);
            Set(manager, "CanCompleteQuestMarker", marker.transform);
            Set(manager, "PlayerUiQuestPf", playerQuest.transform);
            Set(manager, "QuestCompletePf", complete.transform);
            Set(manager, "QuestCompleteHolder", Obj("QuestCompleteHolder", canvas).transform);
            Set(manager, "NoQuestsAvailableError", noQuests.transform);
            Set(manager, "questTable", table);

            Villager(Obj("Iwan"), 33, "Iwan", "the quest giver", "Hello *name*! Press E at the mission table to see what needs doing.").transform.position = new Vector3(-3, 5.1f);
            Villager(Obj("Gorgon"), 35, "Gorgon", "the miner", "Stones, *name*, stones everywhere.").transform.position = new Vector3(-5, -3);

            Achievements(scripts[typeof(AchievementManager)].transform);
        }

        /// <summary>The statues, children of AchievementManager, which counts them to open the achievement gate.</summary>
        private static void Achievements(Transform manager)
        {
            var statues = new[] { typeof(EnemiesKilledAchievement), typeof(DungeonLvLAchievement), typeof(AnimaReachedAchievement),
                typeof(QuestsCompletedAchievement), typeof(TalkToEveryNpcAchievement) };
            var soll = new[] { 10, 10, 100, 1, 2 };
            for (int i = 0; i < statues.Length; i++)
            {
                var statue = Trigger(statues[i].Name, manager, -5 + i, -5.1f);
                statue.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                Set(statue.AddComponent(statues[i]), "soll", soll[i]);
            }
        }

        /// <summary>The gates under BlockingObjectManager, which saves the open ones by their place among its children.</summary>
        private static void Gates()
        {
            var manager = Obj("BlockingObjectManager");
            var gates = new[] { ("BlueGate", 1, 1, "Needs a blue key"), ("GreenGate", 2, 2, "Needs a green key"), ("RedGate", 3, 3, "Needs a red key"),
                ("HammerGate", 4, 4, "Needs a hammer"), ("AchievementGate", -3, 4, "Unlock every achievement"), ("StartChestGate", -2, 4, "Open the start chest first") };
            for (int i = 0; i < gates.Length; i++)
            {
                var (name, action, color, text) = gates[i];
                var gate = Obj(name, manager.transform, typeof(SpriteRenderer), typeof(BoxCollider2D));
                gate.transform.position = new Vector3(1 + 0.7f * i, -5.1f);
                gate.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
                var unlock = gate.AddComponent<UnlockShop>();
                Set(unlock, "Action", action);
                Set(unlock, "Color", color);
                Set(unlock, "TextDisplaying", text);
                Fill(unlock);
            }
            manager.AddComponent<BlockingObjectManager>();
        }
    }
}
