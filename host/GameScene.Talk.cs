// The Game scene's talk and hints: the tutorial's steps and their NPCs, speech bubbles, the sign, the
// popup and hint triggers and the water in the house; the item collection and the enemy codex in the inventory;
// the debug panel's other inputs and buttons and the tile click log.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        private static void Talk(GameObject player, Transform canvas, Dictionary<Type, Component> scripts)
        {
            var bubble = GameObject.CreatePrefab("SpeechBubblePf");
            Text("Text", Obj("Bubble", bubble.transform, typeof(Image)).transform, "");
            var names = Obj("Names", bubble.transform);
            Text("Name", names.transform, "");
            Text("Title", names.transform, "");
            var speech = scripts[typeof(SpeechBubbleManager)];
            Set(speech, "speechBubblePf", bubble.transform);
            Set(speech, "speechBubbleContainer", Obj("SpeechBubbleContainer", null, typeof(Canvas)).transform);

            var tutorial = scripts[typeof(TutorialManager)];
            Set(tutorial, "tutorialNpcsPf", Enumerable.Range(0, 4).Select(i => Villager(GameObject.CreatePrefab("TutorialNpcPf" + i), -1, "Noah", "the guide", "").transform).ToList());
            var steps = Obj("TutorialNpcs");
            var talks = new[]
            {
                ("Buy a potion or an upgrade before you go down, *name*.", "", ""),
                ("Chests and enemies give items, *name*.", "Items", "Pick up what enemies drop, Tab shows your bag."),
                ("This is your experience, *name*.", "Experience", "Enemies give experience, the level-up NPC turns it into levels."),
                ("These are your weds, *name*.", "Weds", "Gold pays for upgrades, pets and weapons."),
                ("And this is anima, *name*.", "Anima", "Anima comes from resetting, it buys what a reset keeps.")
            };
            for (int i = 0; i < talks.Length; i++)
            {
                var step = Trigger("TutorialTrigger" + (i + 1), steps.transform, 27 + 2 * i, 5).AddComponent<TutorialTrigger>();
                (step.TutorialNpcTalk, step.UiAnimationHead, step.UiAnimationBody) = talks[i];
                step.timerOfTutorial = 6;
                step.whichDirection = i % 4;
                step.dist = 0.3f;
            }
            Set(tutorial, "TutorialNpcs", steps.transform);

            var signUi = Obj("SignUi", canvas);
            Obj("Frame", signUi.transform, typeof(Image));
            Text("Body", signUi.transform, "");
            Text("Header", signUi.transform, "");
            signUi.SetActive(false);
            var sign = Trigger("Sign", null, 28, 1.5f).AddComponent<OrientationSign>();
            Set(sign, "Ui", signUi.transform);
            Set(sign, "headerString", "Town");
            Set(sign, "bodyString", "Up: the shops. Down: the portal to the dungeon.");
            var popUp = Trigger("PopUpTrigger", null, 32, 1.5f).AddComponent<UiPopUpTrigger>();
            Set(popUp, "_id", 2);
            Set(popUp, "PopUpHeader", "Esc");
            Set(popUp, "PopUpBody", "Esc takes you to the options room.");
            var hint = Trigger("HintTrigger", null, 28, -0.5f).AddComponent<AnimationTrigger>();
            Set(hint, "whatIsTriggering", "Water");
            Set(hint, "TriggerDescription", "Water can't be walked through.");
            Fill(hint);

            var seeing = Obj("PlayerSeeHitBox", player.transform, typeof(CircleCollider2D));
            seeing.tag = "PlayerSeeHitBox";
            seeing.GetComponent<CircleCollider2D>().isTrigger = true;
            var water = Trigger("Water", null, 33, -1.5f);
            water.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            for (int row = 0; row < 2; row++)
            {
                var line = Obj("Row" + row, water.transform).transform;
                for (int i = 0; i < 2; i++) Obj("Tile" + i, line, typeof(Animator));
            }
            water.AddComponent<WaterAnimController>();

            var inventory = canvas.Find("Inventory");
            var holder = GameObject.CreatePrefab("ItemHolderPf", typeof(Image), typeof(BoxCollider2D));
            Set(Obj("ItemCollections", inventory.Find("ItemsTab")).AddComponent<ItemCollectionsManager>(), "ItemHolderPf", holder.transform);
            var enemies = Obj("EnemyCodex", inventory.Find("EnemiesTab")).AddComponent<EnemiesCollectedManager>();
            Set(enemies, "EnemyHolderPf", GameObject.CreatePrefab("EnemyHolderPf", typeof(Image), typeof(BoxCollider2D)).transform);
            Fill(enemies, 14);

            Set(Obj("GetTileOfTileMap", null, typeof(GetTileOfTileMap)).GetComponent<GetTileOfTileMap>(), "tilemap", Obj("Ground", null, typeof(Tilemap)).GetComponent<Tilemap>());
        }

        /// <summary>An NPC that talks when the player comes near: its speech bubble names the player where the text says *name*.</summary>
        private static GameObject Villager(GameObject go, int id, string name, string title, string text)
        {
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            var talk = go.AddComponent<SpeechBubbleTrigger>();
            Set(talk, "id", id);
            Set(talk, "thisName", name);
            Set(talk, "title", title);
            Set(talk, "offset", 0.2f);
            talk.Text = text;
            return go;
        }

        /// <summary>The debug panel's enchant and level inputs, boss switch, enemy pause and its way out.</summary>
        private static void DebugPanel(DebugClass debug, Transform panel)
        {
            foreach (var (input, text, changed) in new (string, string, Action)[] { ("textEnchant", "whichEnchantText", debug.ChangeEnchant), ("textLvL", "whichLvLText", debug.WhichLvL) })
            {
                var field = Obj(input, panel, typeof(Image)).AddComponent<TMP_InputField>();
                field.onEndEdit.AddListener(_ => changed());
                Set(debug, input, field);
                Set(debug, text, Text(text, panel, ""));
            }
            Button("BossOn", panel, "Boss on", () => debug.ChangeBoss(true));
            Button("BossOff", panel, "Boss off", () => debug.ChangeBoss(false));
            Button("PauseEnemies", panel, "Pause enemies", debug.PauseEnemies);
            Button("ContinueEnemies", panel, "Continue enemies", debug.ContinueEnemies);
            Button("ExitDebugMode", panel, "Exit debug mode", debug.ExitDebugMode);
            Button("CloseDebug", panel, "Close", debug.ExitWindow);
            Set(Obj("DragBar", panel, typeof(Image), typeof(BoxCollider2D)).AddComponent<DraggingWindowUtil>(), "objectToDrag", panel);
        }
    }
}
