// The Game scene: the managers, the player, the HUD and canvas, the camera, the town with its walls, door and
// ladder, and the options room, built as the Unity scene holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        public static void Register() => Engine.Scenes["Game"] = Build;

        /// <summary>Where screen-space UI sits, away from the world, so that the colliders of its icons touch nothing there.</summary>
        private static readonly Vector3 ScreenSpace = new Vector3(-10000, -10000);

        private static readonly Type[] Managers =
        {
            typeof(NumbersDisplayer), typeof(ColorAssets), typeof(ItemAssets), typeof(EntitiesAssets), typeof(EnviromentAssets),
            typeof(SlotsAssets), typeof(WeaponEquipAssets), typeof(SkillsAssets), typeof(EnemyEnchantedAssets), typeof(PopUpManager),
            typeof(EnemyStatsCalculator), typeof(IndividualPlayerProgress), typeof(ItemsScript), typeof(AchievementManager),
            typeof(AttackSpeedCalculator), typeof(SkeletonSpawner), typeof(WeaponsAbilityManager), typeof(TargetManager),
            typeof(DebuffsManager), typeof(BuffsManager), typeof(LootManager), typeof(SpeechBubbleManager),
            typeof(ToolTipManager), typeof(TextFeedback), typeof(WorldDungeonManager)
        };

        private static readonly Type[] LateManagers =
        {
            typeof(EnemyManager), typeof(QuestsManager), typeof(DebugClass), typeof(TutorialManager)
        };

        private static void Build()
        {
            var camera = Obj("Main Camera", null, typeof(Camera));
            camera.tag = "MainCamera";
            Obj("Night", camera.transform).transform.position = new Vector3(1000, 1000);
            Obj("Day", camera.transform);
            var cameraRunner = camera.AddComponent<CameraRunnerScript>();
            Set(cameraRunner, "dampTime", 0.15f);

            var audio = Obj("AudioManager").AddComponent<AudioManager>();
            foreach (var source in new[] { "backGroundAudio", "UpgradeAudio", "ErrorAudio", "PetsAudio", "EnemiesAudio", "WaterAudio" })
                Set(audio, source, Obj(source, audio.transform, typeof(AudioSource)).GetComponent<AudioSource>());
            var scripts = Managers.ToDictionary(t => t, t => Obj(t.Name, null, t).Components.Last());
            WorldDungeons((WorldDungeonManager)scripts[typeof(WorldDungeonManager)]);
            Feedback(scripts[typeof(ToolTipManager)], scripts[typeof(TextFeedback)]);

            var game = Obj("GameManager", null, typeof(ItemWorldManager));
            var gameManager = game.AddComponent<GameManager>();
            var chest = Obj("PersonalPlayerChest", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource));
            var canvas = Obj("Canvas", null, typeof(Canvas));
            canvas.transform.position = ScreenSpace;
            var hud = Hud(canvas.transform, gameManager);
            scripts[typeof(AnimationUi)] = Popups(canvas.transform, hud.health);

            // Start order: the gates lock the options room and the anima shop adds its slots, then the save loads (and may
            // open the gates), before the player's Start closes the inventory, so that the collections in its tabs are found.
            Gates();
            AnimaShops();
            scripts[typeof(SaveLoadManager)] = Obj("SaveLoadManager", null, typeof(SaveLoadManager)).GetComponent<SaveLoadManager>();
            var player = Obj("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource));
            player.tag = "Player";
            player.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
            Obj("PlayerSprite", player.transform, typeof(SpriteRenderer));
            var light = Obj("PlayerLight", player.transform).AddComponent<Light2D>();
            var stats = player.AddComponent<PlayerStats>();
            player.AddComponent<PlayerMovement>();
            var inventory = player.AddComponent<PlayerInventory>();
            var pets = Enumerable.Range(0, 6).Select(i => Obj("PetPosition" + i, player.transform).transform).ToList();
            for (int i = 0; i < pets.Count; i++) pets[i].localPosition = new Vector3(-0.6f + 0.25f * i, -0.5f);

            Set(cameraRunner, "PlayerLight", light);
            Set(stats, "UIInventory", hud.inventory);
            Set(stats, "redBackGroundForInteractable", hud.red);
            Set(stats, "playerHealthBar", hud.health);
            Set(hud.health, "playerStats", stats);
            Set(inventory, "UiInventory", hud.inventory);
            Set(inventory, "stats", stats);
            Set(hud.inventory, "inventory", inventory);
            Set(gameManager, "Player", player.transform);
            Set(gameManager, "PlayerAudioSource", player.GetComponent<AudioSource>());
            Set(gameManager, "mainCanvas", canvas.GetComponent<Canvas>());
            Set(gameManager, "UiInventory", hud.inventory);
            Set(gameManager, "InteractableUi", hud.interact);
            Set(gameManager, "petsPositions", pets);
            Set(gameManager, "itemWorldManager", game.GetComponent<ItemWorldManager>());
            Set(gameManager, "buffManager", scripts[typeof(BuffsManager)]);

            // Objects wake in the order they are made: EnemyManager spawns its first enemies in Awake, which read GameManager's player.
            foreach (var t in LateManagers) scripts[t] = Obj(t.Name, null, t).Components.Last();
            var resources = Obj("ResourceManager");
            foreach (var (spawn, x) in new[] { ("StoneSpawn", -6f), ("TreeSpawn", -4f), ("HerbSpawn", 4f), ("CowSpawn", 6f) })
                Obj(spawn, resources.transform).transform.position = new Vector3(x, -2);
            scripts[typeof(ResourceManager)] = resources.AddComponent<ResourceManager>();
            Town();
            var options = OptionsRoom(canvas.transform);
            var shops = Shops(canvas.transform, gameManager, chest);
            UpgradeShops(shops.OfType<ResetNpc>().First());
            Dungeon((EnemyManager)scripts[typeof(EnemyManager)]);
            DungeonRun((EnemyManager)scripts[typeof(EnemyManager)], canvas.transform);
            RitualDungeon(canvas.transform);
            WorldDungeonRooms((WorldDungeonManager)scripts[typeof(WorldDungeonManager)]);
            Set(scripts[typeof(DebugClass)], "resetNpc", shops.OfType<ResetNpc>().First());
            Tutorial((TutorialManager)scripts[typeof(TutorialManager)]);
            CraftingAndBank(canvas.transform, shops);
            Farm(canvas.transform, scripts);
            Inventory(canvas.transform, hud.inventory, inventory, scripts);
            Weapons(player, canvas.transform, scripts);
            Enemies(player, scripts);
            Enchants(scripts);
            AbilitiesAndPets(player, canvas.transform, gameManager, scripts);
            WorldItems(player, game.GetComponent<ItemWorldManager>(), scripts);
            Talk(player, canvas.transform, scripts);
            Quests(canvas.transform, shops.OfType<QuestsTable>().First(), scripts);
            Skills(canvas.transform, scripts);
            Market(canvas.transform, inventory, shops, scripts);
            foreach (var c in scripts.Values.Concat(new Component[] { audio, gameManager, game.GetComponent<ItemWorldManager>(), stats, inventory, hud.inventory }).Concat(shops).Append(options))
                Fill(c);
        }

        /// <summary>The first-start tutorial: its trigger, the camera's stop, the first NPC and the load-save NPC.</summary>
        private static void Tutorial(TutorialManager tutorial)
        {
            tutorial.transform.position = new Vector3(6.5f, -5);
            tutorial.gameObject.AddComponent<AudioSource>();
            tutorial.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            Obj("CameraStop", tutorial.transform);
            Set(tutorial, "tutorialFirstNpc", Obj("FirstNpc", null, typeof(SpriteRenderer), typeof(Animator)).transform);
            var loadSave = Villager(Obj("LoadSaveNpc"), 1, "Mira", "the scribe", "I write down how far you got, *name*. Esc takes you to the save NPC.");
            loadSave.transform.position = new Vector3(-6.5f, 1.5f);
            loadSave.SetActive(false);
            Set(tutorial, "LoadSaveNpc", loadSave.transform);
        }

        /// <summary>The tooltip prefab and its screen-space container, and the floating texts' world canvas and prefab.</summary>
        private static void Feedback(Component tooltips, Component feedback)
        {
            var tooltip = GameObject.CreatePrefab("ToolTipPf", typeof(Image));
            var content = Obj("Content", Obj("Frame", tooltip.transform).transform);
            foreach (var part in new[] { "Header", "Line", "Stats0", "Stats", "Line2", "Body", "Rarity" })
                if (part.StartsWith("Line")) Obj(part, content.transform, typeof(Image));
                else Text(part, content.transform, "");
            Set(tooltips, "ToolTipPf", tooltip.transform);
            var container = Obj("ToolTipContainer", null, typeof(Canvas));
            container.transform.position = ScreenSpace;
            Set(tooltips, "ToolTipContainer", container.transform);
            Obj("WorldCanvas", feedback.transform, typeof(Canvas));
            var text = GameObject.CreatePrefab("TextFeedbackPf");
            Text("Text", text.transform, "");
            Set(feedback, "TextFeedbackPf", text.transform);
        }

        /// <summary>The world dungeons that WorldDungeonManager holds as its first three children.</summary>
        private static void WorldDungeons(WorldDungeonManager manager)
        {
            Obj("FirstWorldDungeon", manager.transform, typeof(FirstWorldDungeon));
            Obj("SecondWorldDungeon", manager.transform, typeof(SecondWorldDungeon));
            Obj("ThirdWorldDungeon", manager.transform, typeof(ThirdWorldDungeon));
            Set(manager, "BlockingOpenWorldObjects", new[] { Obj("BlockingWorldObject0", null).transform, Obj("BlockingWorldObject1", null).transform });
        }

        /// <summary>The dungeon EnemyManager spawns into: its rooms, spawn areas, boss bar, timer and the enemy prefabs.</summary>
        private static void Dungeon(EnemyManager manager)
        {
            manager.transform.position = new Vector3(100, 0);
            Trigger("DungeonRoom", manager.transform, 100, 0);
            Trigger("BossRoom", manager.transform, 100, 20);
            var spawns = Obj("SpawnPos", manager.transform);
            for (int area = 0; area < 10; area++)
            {
                var a = Obj("Area" + area, spawns.transform);
                a.transform.position = new Vector3(100, 10 * area);
                for (int i = 0; i < 10; i++) Obj("Point" + i, a.transform).transform.localPosition = new Vector3(2 + i, 0);
            }
            var boss = Obj("BossSlider", manager.transform, typeof(Slider));
            Obj("Fill", boss.transform, typeof(Image));
            var names = Obj("Names", boss.transform);
            Text("Name", names.transform, "");
            Text("Title", names.transform, "");
            var timer = Obj("TimerUi", manager.transform);
            Obj("Clock", timer.transform, typeof(Image));
            Text("Time", timer.transform, "");
            timer.SetActive(false);
            Set(manager, "SpawnPos", spawns.transform);
            Set(manager, "BossSlider", boss.GetComponent<Slider>());
            Set(manager, "TimerUi", timer.transform);
            Set(manager, "namesList", new List<string> { "Gorbak" });
            Set(manager, "titlesList", new List<string> { "the Unbroken" });
            Set(manager, "EnemyAlive", new List<Transform>());
            Set(manager, "EnemyPfList", EnemyPrefabs());
            Set(manager, "BeforePortalSpawnPoint", Obj("BeforePortalSpawnPoint", null).transform);
            var change = Obj("ChangeDungeonLvlManager", manager.transform, typeof(BoxCollider2D)).AddComponent<ChangeDungeonLvlManager>();
            Set(change, "DungeonPortals", Enumerable.Range(0, 3).Select(i => { var p = GameObject.CreatePrefab("DungeonPortalPf" + i); Obj("Sprite", p.transform); return p.transform; }).ToArray());
            Set(manager, "changeDungeonLvlManager", change);
            Fill(change);
        }

        /// <summary>The tables and shops other managers point at; their own builders complete them.</summary>
        private static List<Component> Shops(Transform canvas, GameManager gameManager, GameObject chestGo)
        {
            var made = new List<Component>();
            T Add<T>(GameObject go) where T : Component { var c = go.AddComponent<T>(); made.Add(c); return c; }
            Transform PressE(Transform parent)
            {
                var press = Obj("PressETo", parent, typeof(Canvas));
                Text("Text", Obj("Panel", press.transform).transform, "");
                press.SetActive(false);
                return press.transform;
            }
            var shop = Add<Shop>(Obj("Shop"));
            var bank = Add<BankShop>(Trigger("Bank", null, -4, 4));
            var reset = Add<ResetNpc>(Trigger("ResetNpc", null, 4, -4));
            Set(reset, "_bankShop", bank);
            var quests = Add<QuestsTable>(Trigger("QuestsTable", null, -2, 4));
            Set(quests, "PressETo", PressE(quests.transform));
            var crafting = Add<CraftingTable>(Trigger("CraftingTable", null, 2, 4));
            Set(crafting, "PressETo", PressE(crafting.transform));
            var exchange = Add<ExchangeWeaponShopManager>(Obj("ExchangeWeaponShop", canvas));
            var window = Obj("Shop", exchange.transform);
            foreach (var text in new[] { "chooseAWeaponText", "priceText", "ChangedWeaponText", "NotEnoughFragmentsText", "WeaponNotUnlockedText" })
                Set(exchange, text, Text(text, window.transform, ""));
            foreach (var image in new[] { "CurrentWeapon", "WeaponToChange" }) Set(exchange, image, Obj(image, window.transform).AddComponent<Image>());
            var noWeapon = Text("NoWeaponInInventoryText", exchange.transform, "");
            Set(exchange, "NoWeaponInInventoryText", noWeapon);
            foreach (var hidden in new[] { window, noWeapon.gameObject, window.transform.Find("ChangedWeaponText").gameObject, window.transform.Find("NotEnoughFragmentsText").gameObject, window.transform.Find("WeaponNotUnlockedText").gameObject })
                hidden.SetActive(false);
            var chest = PersonalChest(chestGo, canvas).GetComponent<PersonalPlayerChest>();
            made.Add(chest);
            Set(gameManager, "personalPlayerChest", chest);
            Add<Portal>(Trigger("Portal", null, 0, -4));
            return made;
        }

        private sealed class HudParts
        {
            public UIPlayerInventory inventory;
            public HealthBar health;
            public InteractableUi interact;
            public Image red;
        }

        private static HudParts Hud(Transform canvas, GameManager gameManager)
        {
            var parts = new HudParts();
            var healthGo = Obj("HealthBar", canvas, typeof(Slider), typeof(AudioSource));
            parts.health = healthGo.AddComponent<HealthBar>();
            Set(parts.health, "shieldSlider", Obj("ShieldBar", canvas, typeof(Slider)).GetComponent<Slider>());
            foreach (var counter in new[] { "Gold", "Exp", "Anima", "Shield", "Health" }) Text(counter, canvas, "");

            var prompt = Obj("InteractPrompt", canvas);
            var holdKey = Obj("HoldKeyUI", prompt.transform);
            var interactText = Text("InteractableText", holdKey.transform, ""); // child 0: alone shown for a refusal (" You need...")
            Obj("KeyE", holdKey.transform, typeof(Image));
            var shift = Obj("ShiftPanel", holdKey.transform); // child 2: InteractableUi leaves it to the shift text
            parts.red = Obj("RedBackGround", holdKey.transform).AddComponent<Image>();
            var slider = Obj("InteractESlider", holdKey.transform).AddComponent<Image>();
            slider.fillAmount = 0;
            parts.interact = prompt.AddComponent<InteractableUi>();
            Set(parts.interact, "HoldKeyUI", holdKey.transform);
            Set(parts.interact, "InteractableText", interactText);
            Set(gameManager, "InteractESlider", slider);
            Set(gameManager, "shiftModifiableText", Text("ShiftText", shift.transform, ""));
            Set(gameManager, "DragDropContainer", Obj("DragDropContainer", canvas).transform);

            var window = Obj("Inventory", canvas);
            Obj("DropSpace", window.transform, typeof(Image), typeof(DropSpace));
            var slots = Obj("Slots", window.transform);
            for (int i = 0; i < 16; i++) Obj("Slot" + i, slots.transform, typeof(Image), typeof(Animator), typeof(InventorySlot));
            var tabs = new[] { "EquipmentTab", "StatsTab", "ItemsTab", "EnemiesTab" };
            parts.inventory = window.AddComponent<UIPlayerInventory>();
            for (int i = 0; i < tabs.Length; i++)
            {
                int tab = i;
                Set(parts.inventory, tabs[i] + "Front", Button(tabs[i] + "Front", window.transform, tabs[i].Replace("Tab", ""), () => parts.inventory.ChangeTab(tab)).gameObject);
                Set(parts.inventory, tabs[i] + "Back", Obj(tabs[i] + "Back", window.transform, typeof(Image)));
                Set(parts.inventory, tabs[i], Obj(tabs[i], window.transform));
            }
            var equipment = Obj("Equipment", window.transform.Find("EquipmentTab"));
            foreach (var slot in new[] { "Head", "Chest", "Weapon" }) Obj(slot, equipment.transform, typeof(Image), typeof(Animator), typeof(EquipmentSlot));
            foreach (var stat in new[] { "Damage", "Defense", "Crit", "DoubleShot", "AttackSpeed", "AbilityPower", "Fragments", "SkillPoints", "SkillPointsOnUi", "Thornstat", "LifeSteal", "MovementSpeed", "Luck" })
                Set(parts.inventory, stat, Text(stat, window.transform.Find("StatsTab"), ""));
            var ability = Obj("AbilityInHand", canvas, typeof(Image));
            Obj("Cooldown", ability.transform, typeof(Image));
            var abilityInHand = ability.AddComponent(Type.GetType("AbilityInHand, JustOneDungeon"));
            var itemInHand = Obj("ItemInHand", canvas, typeof(Image)).AddComponent<ItemInHand>();
            Set(itemInHand, "WeaponAbilityUI", ability.transform);
            Set(parts.inventory, "Inventory", slots.transform);
            Set(parts.inventory, "Equipment", equipment.transform);
            Set(parts.inventory, "abilityInHand", abilityInHand);
            foreach (var counter in new[] { "Gold", "Exp", "Anima", "Shield", "Health" })
                Set(parts.inventory, counter, canvas.Find(counter).GetComponent<TextMeshProUGUI>());
            Set(parts.inventory, "LvL", Text("LvL", canvas, ""));
            return parts;
        }

        /// <summary>The unlock card, the popup prefab and the death screen with its two buttons.</summary>
        private static AnimationUi Popups(Transform canvas, HealthBar health)
        {
            var ui = Obj("AnimationUi", canvas);
            var card = Obj("UnlockCard", ui.transform, typeof(Image));
            Obj("Frame", card.transform, typeof(Image)); // AnimationUi fills children 1 to 4: body, icon, title, press-any-key
            Text("Body", card.transform, "");
            Obj("Icon", card.transform, typeof(Image));
            Text("Title", card.transform, "");
            Text("PressAnyKey", card.transform, "Press any key");
            var popup = GameObject.CreatePrefab("PopUpUiPf", typeof(Image));
            Text("Header", popup.transform, "");
            Text("Body", popup.transform, "");
            var death = Obj("DeathScreen", canvas, typeof(Image));
            var parts = new List<Transform>
            {
                Text("YouDied", death.transform, "You died").transform,
                Button("Retry", death.transform, "Retry", health.retry).transform,
                Button("SaveAndQuit", death.transform, "Save and quit", health.SaveAndQuit).transform
            };
            parts.ForEach(p => p.gameObject.SetActive(false));
            death.SetActive(false);
            var animation = ui.AddComponent<AnimationUi>();
            ui.AddComponent<ArtifactsAnimationUi>();
            Set(animation, "deathScreen", death.transform);
            Set(animation, "deathScreenAnimObjects", parts);
            Set(animation, "PopUpUiPf", popup.transform);
            return animation;
        }

        private static void Wall(string name, float x, float y, float width, float height)
        {
            var wall = Obj(name, null, typeof(BoxCollider2D));
            wall.tag = "Collision";
            wall.transform.position = new Vector3(x, y);
            wall.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        }

        private static GameObject Trigger(string name, Transform parent, float x, float y, params Type[] components)
        {
            var go = Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D));
            go.transform.position = new Vector3(x, y);
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        private static void Town()
        {
            Wall("WallLeft", -8, 0, 1, 12);
            Wall("WallRight", 8, 0, 1, 12);
            Wall("WallTop", 0, 6, 17, 1);
            Wall("WallBottom", 0, -6, 17, 1);
            var house = Obj("House", null, typeof(AudioSource));
            var door = Trigger("Door", house.transform, 6, 4).AddComponent<DoorPortPoint>();
            var inside = Trigger("DoorInside", house.transform, 30, 0).AddComponent<DoorPortPoint>();
            Obj("Point", door.transform).transform.position = new Vector3(5, 4);
            Obj("Point", inside.transform).transform.position = new Vector3(30, 1.5f);
            Set(door, "pointToPort", inside);
            Set(inside, "pointToPort", door);
            var ladder = Trigger("Ladder", null, -6, -4, typeof(Ladder));
            Obj("Top", ladder.transform).transform.position = new Vector3(-6, -1.5f);
        }

        private static InOptionsModeManager OptionsRoom(Transform canvas)
        {
            var room = Obj("OptionsRoom");
            room.transform.position = new Vector3(0, 50);
            Obj("Spawn", room.transform).transform.position = new Vector3(0, 50);
            Trigger("Entrance", room.transform, 0, -5.2f);
            var manager = room.AddComponent<InOptionsModeManager>();
            Set(manager, "textCont", canvas);
            Set(manager, "BlockingOb", Obj("BlockingOb", room.transform));
            var bounce = GameObject.CreatePrefab("bouncingTextPf", typeof(OptionsTextAnimation));
            foreach (var letter in "OPTIONS") Text(letter.ToString(), bounce.transform, letter.ToString()).gameObject.AddComponent<Animator>();
            Set(manager, "bouncingTextPf", bounce.transform);
            var red = Obj("RedBackGround", canvas).AddComponent<Image>();
            red.enabled = false;
            Set(manager, "redBackGroundForInteractable", red);
            var volumes = new[] { "Master", "Effects", "Music" };
            for (int v = 0; v < 3; v++)
            {
                var ui = Obj(volumes[v] + "VolumeUi", canvas);
                for (int i = 0; i < 10; i++) Obj("Filled", Obj("Slot" + i, ui.transform, typeof(Image)).transform, typeof(Image));
                Set(ui.AddComponent<VolumeControlsUi>(), "WhichVolume", v);
                var npc = Trigger(volumes[v] + "VolumeNpc", room.transform, -3 + 1.5f * v, 51.5f, typeof(AudioSource)).AddComponent<VolumeNpc>();
                Set(npc, "whichVolume", volumes[v]);
                Set(npc, "VolumeControlsUi", ui.transform);
            }
            var screenUi = Obj("ScreenModeUi", canvas);
            foreach (var mode in new[] { "FullScreen", "Windowed" }) Obj("Check", Obj(mode, screenUi.transform, typeof(Image)).transform, typeof(Image));
            screenUi.AddComponent<ScreenModeUi>();
            Set(Trigger("ScreenModeNpc", room.transform, 1.5f, 51.5f, typeof(AudioSource)).AddComponent<ScreenModeNpc>(), "ScreenModeUi", screenUi.transform);
            Trigger("SaveNpc", room.transform, -3, 48.5f, typeof(AudioSource), typeof(SaveNpc));
            Trigger("DeleteSaveNpc", room.transform, 3, 48.5f, typeof(AudioSource), typeof(DeleteSaveNpc));
            return manager;
        }
    }
}
