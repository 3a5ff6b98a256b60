// The world dungeons' entrances and the ritual dungeon, and the rules they rest on.
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class WorldDungeonTests
    {
        private static Vector3 Player => SceneKit.Find("Player").transform.position;
        private static PlayerInventory Bag => SceneKit.Find("Player").GetComponent<PlayerInventory>();

        /// <summary>From the spot before the dungeon portal to the ritual portal, below the start chest, bumping it from above.</summary>
        private static readonly string[] ToRitualPortal = { "hold S", "wait 0.5", "release S", "hold A", "wait 5", "release A", "hold S", "wait 1", "release S" };

        [Fact]
        public void RitualKeyRaceAndPayout()
        {
            using var play = new Play();
            play.Save("ClassData", "Zoomer23");
            Assert.Contains("Can only enter with a dungeon key!", play.Game(ToRitualPortal.Prepend("release S").Prepend("wait 3.57").Prepend("hold S").Append("screen").ToArray()));
            Assert.Equal(-3.2f, Player.y, 1);
            play.Do("press F2", "click AddWeapon2", "press F2", "press Tab", "wait 0.1", "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab");

            Bag.AddItem(new Item { itemType = Item.Itemtype.RitualKey });
            var shown = play.Do("hold W", "wait 0.3", "release W", "hold S", "wait 0.5", "release S", "wait 0.1", "screen");
            Assert.Equal(100, Player.x, 2);
            Assert.InRange(Player.y, -60.5f, -59.5f);
            Assert.DoesNotContain(Bag.ListOfItems, i => i != null && i.itemType == Item.Itemtype.RitualKey);
            Assert.Contains("BigDungeonUi/Time: text \"30\"", shown);
            Assert.Contains("Ritual started", shown);

            Assert.Contains("Canvas/Gold: text \"0\"", shown);
            play.Do("mouse 103 -60", "hold D", "wait 2", "release D", "hold Mouse0", "wait 5", "release Mouse0");
            Assert.Contains("Damage Done", play.Do("screen"));
            shown = play.Do("wait 27", "screen");
            Assert.Contains("Challenge Completed!", shown);
            Assert.DoesNotContain("BigDungeonUi", shown);
            Assert.DoesNotContain("Canvas/Gold: text \"0\"", shown);
            Assert.NotNull(SceneKit.Find("ChestsContainer/ChestPF(Clone)"));

            play.Do("press Space", "wait 0.5", "hold A", "wait 4.5", "release A");
            Assert.Contains("Press E to leave", play.Do("screen"));
            play.Do("press E");
            Assert.InRange(Vector3.Distance(new Vector3(-3.5f, -2.9f), Player), 0, 1);
        }

        [Fact]
        public void RitualAfterASceneReload_FlameAgainRestartsItsTicks_TheLastEndsIt()
        {
            using var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game(ToRitualPortal.Prepend("release S").Prepend("wait 3.57").Prepend("hold S").Prepend("wait 1").Prepend("press U").ToArray());
            play.Do("press F2", "click AddWeapon6", "press F2", "press Tab", "wait 0.1", "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab");
            Bag.AddItem(new Item { itemType = Item.Itemtype.RitualKey });
            play.Do("hold W", "wait 0.3", "release W", "hold S", "wait 0.5", "release S", "wait 0.1", "mouse 103 -60", "hold D", "wait 1", "release D",
                "wait 4", "press Mouse1", "wait 5.5", "press Mouse1", "wait 14");
            var ritual = Object.FindObjectsOfType<BigDungeonEnemy>().Single();
            var done = typeof(BigDungeonEnemy).GetField("DamageDone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.Equal(2 * (5 + 10), done.GetValue(ritual)); // five ticks of the whip's first flame, ten of the second
            Assert.False(ritual.HasFlameDebuff());
        }

        [Fact]
        public void ThirdWorldDungeonSpawnsEachGroupItsOwnEnemies()
        {
            string save;
            using (var first = new Play())
            {
                first.Game("wait 1", "press F", "wait 1.2");
                save = first.Saved("DataToSave");
            }
            using var play = new Play();
            // As saved by a player who has opened the way past the first two world dungeons.
            play.Save("DataToSave", save.Replace("\"WorldBlockedOpened\":[false,false,false,false]", "\"WorldBlockedOpened\":[true,true,false,false]"));
            play.Game("wait 1", "press Keypad0", "hold W", "wait 0.5", "release W", "hold D", "wait 11", "release D", "wait 0.2");
            Assert.InRange(Player.x, 200, 203);
            var enemies = Object.FindObjectsOfType<Enemy>().Where(e => e.transform.position.y > 199).ToList();
            Assert.Equal(195, enemies.Count);
            // The third group has three of the fourth kind; the fourth group is the jumper and the druid.
            Assert.Equal(new[] { "DruideEnemy", "JumpingEnemy" }, enemies.Where(e => Vector3.Distance(e.transform.position, new Vector3(212, 200)) < 1).Select(e => e.GetType().Name).OrderBy(n => n));
        }

        /// <summary>Walks across, then up or down (or the other way round), to (x, y); stops if a port carries the player away.</summary>
        private static void WalkTo(Play play, float x, float y, bool upFirst = false)
        {
            void Leg(System.Func<float> at, float to, string plus, string minus)
            {
                for (int i = 0; i < 400 && Mathf.Abs(to - at()) is > 0.05f and < 20; i++)
                    play.Do("hold " + (at() < to ? plus : minus), "wait " + Mathf.Clamp(Mathf.Abs(to - at()) / 0.84f, 0.02f, 1).ToString(CultureInfo.InvariantCulture), "release " + plus, "release " + minus);
            }
            if (upFirst) Leg(() => Player.y, y, "W", "S");
            Leg(() => Player.x, x, "D", "A");
            Leg(() => Player.y, y, "W", "S");
        }

        /// <summary>Fights the world dungeon's enemies left of x with the sword: walks up to the nearest and swings at it.</summary>
        private static void Clear(Play play, float right)
        {
            for (int i = 0; i < 600; i++)
            {
                var near = Object.FindObjectsOfType<Enemy>().Where(e => e.transform.position.x > 199 && e.transform.position.x < right)
                    .OrderBy(e => Vector3.Distance(e.transform.position, Player)).FirstOrDefault();
                if (near == null) return;
                var at = near.transform.position;
                play.Do($"mouse {at.x.ToString(CultureInfo.InvariantCulture)} {at.y.ToString(CultureInfo.InvariantCulture)}");
                var to = at - Player;
                if (to.magnitude < 0.15f) play.Do(to.x > 0 ? "hold A" : "hold D", "wait 0.25", "release A", "release D"); // too close to aim at: a step away
                else if (to.magnitude < 0.35f) play.Do("hold Mouse0", "wait 0.6", "release Mouse0");
                else
                {
                    var key = Mathf.Abs(to.x) > Mathf.Abs(to.y) ? (to.x > 0 ? "D" : "A") : (to.y > 0 ? "W" : "S");
                    play.Do("hold " + key, "wait " + Mathf.Min(to.magnitude / 0.84f, 0.5f).ToString(CultureInfo.InvariantCulture), "release " + key);
                }
            }
        }

        /// <summary>A player strong enough for the first world dungeon's level-100 enemies, made as a player can: the sword, the
        /// debug key's gold spent on 200 health upgrades, and the damage, health and healing artifacts active in the market.</summary>
        private static void Strong(Play play)
        {
            play.Game("wait 1", "press F2", "click AddWeapon2", "press F2", "press Tab", "wait 0.1", "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab");
            play.Do(Enumerable.Repeat("press KeypadMultiply", 14).Concat(new[] { "wait 2.6", "press Space", "wait 2.6", "press Space" }).ToArray());
            WalkTo(play, 5.25f, 1, upFirst: true);
            for (int i = 0; i < 2; i++) play.Do(ShopTests.Interact("LeftControl"));
            int[] artifacts = { 0, 1, 4 };
            while (!artifacts.All(a => Bag.artifactsInventory.Any(o => o.whichArtifact == a))) play.Do("press C", "wait 2.6", "press Space", "wait 0.1");
            WalkTo(play, -0.75f, 1);
            play.Do(MarketTests.ToMarket());
            foreach (var which in artifacts)
            {
                WalkTo(play, -2.25f + 0.5f * which, -28.5f, upFirst: true);
                play.Do(ShopTests.Interact());
            }
            WalkTo(play, 0, -33.9f);
            WalkTo(play, -1.5f, -4.36f);
            WalkTo(play, -1.5f, -0.85f, upFirst: true);
            WalkTo(play, 6.3f, -0.85f);
        }

        private static string Gold(string screen) => screen.Split('\n').First(l => l.Contains("Canvas/Gold:"));

        [Fact]
        public void DyingInTheRitualPaysNothingAndKeepsTheDungeonLevel()
        {
            using var play = new Play();
            play.Game("wait 1", "press L", "press L");
            Bag.AddItem(new Item { itemType = Item.Itemtype.RitualKey });
            var gold = Gold(play.Do(ToRitualPortal.Append("screen").ToArray()));
            play.Do(Enumerable.Repeat("press N", 12).Append("wait 1").ToArray());
            var shown = play.Do("screen");
            Assert.Contains("DeathScreen", shown);
            Assert.Contains("Challenge Failed!", play.Do("click Retry", "wait 0.5", "screen"));
            Assert.Equal(2, EnemyManager.Instance.getDungeonLvL());
            Assert.Equal(gold, Gold(shown));
            Assert.Null(SceneKit.Find("ChestsContainer/ChestPF(Clone)"));
            Assert.True(SceneKit.Find("BigDungeon/LeavePortal").activeSelf);
            Assert.DoesNotContain("BigDungeonUi", play.Do("screen"));
        }

        [Fact]
        public void EntranceNeedsAKeyOnce_DeathPutsThePlayerBack_BlockedUntilTheFirstIsDone()
        {
            using var play = new Play();
            var shown = play.Game("wait 1", "hold S", "wait 1", "release S", "hold D", "wait 10", "release D", "wait 0.2", "screen");
            Assert.Contains("Can not open without the FIRST Skull key!", shown);
            play.Do("press Keypad0", "hold A", "wait 0.5", "release A", "hold D", "wait 0.6", "release D");
            Assert.Equal(2, Bag.ListOfItems.Count(i => i != null && i.itemType == Item.Itemtype.SkullKey));
            Assert.False(SceneKit.Find("WorldDungeonEntrance0").GetComponent<CircleCollider2D>().enabled);
            WalkTo(play, 7, -0.5f, upFirst: true);
            shown = play.Do("screen");
            Assert.Contains("Header: text \"World Dungeon\"", shown);
            Assert.Contains("Body: text \"(EASY)\"", shown);

            // Dying in it puts the player before the entrance and takes its enemies away; the opened entrance needs no second key.
            Assert.Equal(26, Object.FindObjectsOfType<Enemy>().Count(e => e.transform.position.x > 199));
            play.Do(Enumerable.Repeat("press N", 12).Append("wait 0.5").Append("click Retry").Append("wait 0.5").ToArray());
            Assert.Equal(new Vector3(5.8f, -0.5f), Player);
            Assert.DoesNotContain(Object.FindObjectsOfType<Enemy>(), e => e.transform.position.x > 199);
            WalkTo(play, 6.2f, 1, upFirst: true);
            Assert.Contains("You should successfully finish the FIRST World Dungeon before going past here!", play.Do("hold D", "wait 0.5", "release D", "screen"));
            WalkTo(play, 5.8f, -0.5f);
            WalkTo(play, 7, -0.5f);
            Assert.Equal(200.6f, Player.x, 0);
            Assert.Equal(2, Bag.ListOfItems.Count(i => i != null && i.itemType == Item.Itemtype.SkullKey));
        }

        [Fact]
        public void SkullKeyOpensTheFirstWorldDungeon_ClearedItRaisesTheWorldLevel()
        {
            using var play = new Play();
            Strong(play);
            play.Do("press Keypad0");
            var items = Bag.ListOfItems.Count(i => i != null);
            WalkTo(play, 6.85f, -0.5f, upFirst: true);
            Assert.Equal(200.6f, Player.x, 0);
            for (int room = 0; room < 6; room++)
            {
                Assert.True(SceneKit.Find("FirstWorldDungeon/Door#" + (room + 1)).activeSelf);
                Clear(play, 206 + 6 * room + 4.5f);
                Assert.False(SceneKit.Find("FirstWorldDungeon/Door#" + (room + 1)).activeSelf);
            }
            WalkTo(play, 242, 0);
            Assert.Contains("Press E", play.Do("screen"));
            Assert.Contains("You've heard a clicking noise, probably a door...", play.Do("press E", "wait 0.2", "screen"));
            Assert.False(SceneKit.Find("FirstWorldDungeon/Door#7").activeSelf);
            Clear(play, 260);

            var shown = play.Do("wait 0.5", "screen");
            Assert.Contains("UnlockCard/Title: text \"Completed First World Dungeon!\"", shown);
            Assert.Equal(2, EnemyManager.Instance.thisWorldLevel.worldLeveLInt);
            Assert.InRange(Vector3.Distance(new Vector3(5, 1), Player), 0, 0.5f);
            Assert.DoesNotContain(Object.FindObjectsOfType<BlockingWorldObject>(), b => b.which == 1);
            // The loot chest opens as it lands against the player, and its items go into the bag.
            Assert.Equal(ItemAssets.Instance.ItemChestOpened, SceneKit.Find("ChestsContainer/ChestPF(Clone)").GetComponent<SpriteRenderer>().sprite);
            Assert.True(Bag.ListOfItems.Count(i => i != null) > items);

            // Entered again, finished, the player is carried a step down from where it lands.
            play.Do("wait 3", "press Space");
            WalkTo(play, 6.85f, -0.5f, upFirst: true);
            var landed = SceneKit.Find("WorldDungeonEntrance0").transform.GetChild(1).position;
            play.Do("wait 0.5");
            Assert.Equal(landed.x, Player.x, 1);
            Assert.True(Player.y < landed.y - 0.1f);
        }
    }
}
