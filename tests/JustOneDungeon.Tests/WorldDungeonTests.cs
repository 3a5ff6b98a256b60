// J13: the world dungeons' entrances and the ritual dungeon, and the rules they rest on.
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
        public void J13_RitualKeyRaceAndPayout()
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

        private static void WalkTo(Play play, float x, float y)
        {
            for (int i = 0; i < 400 && Mathf.Abs(Player.x - x) > 0.05f; i++) play.Do(Player.x < x ? "hold D" : "hold A", "wait 0.03", "release D", "release A");
            for (int i = 0; i < 400 && Mathf.Abs(Player.y - y) > 0.05f; i++) play.Do(Player.y < y ? "hold W" : "hold S", "wait 0.03", "release W", "release S");
        }

        private static string Gold(string screen) => screen.Split('\n').First(l => l.Contains("Canvas/Gold:"));

        [Fact]
        public void J13_DyingInTheRitualPaysNothingAndKeepsTheDungeonLevel()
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
        public void J13_SkullKeyOpensTheFirstWorldDungeon()
        {
            using var play = new Play();
            var shown = play.Game("wait 1", "hold S", "wait 1", "release S", "hold D", "wait 10", "release D", "wait 0.2", "screen");
            Assert.Contains("Can not open without the FIRST Skull key!", shown);
            play.Do("press Keypad0", "hold A", "wait 0.5", "release A", "hold D", "wait 0.6", "release D");
            Assert.Equal(2, Bag.ListOfItems.Count(i => i != null && i.itemType == Item.Itemtype.SkullKey));
            Assert.False(SceneKit.Find("WorldDungeonEntrance0").GetComponent<CircleCollider2D>().enabled);
            WalkTo(play, 7, -0.5f);
            shown = play.Do("screen");
            Assert.Contains("Header: text \"World Dungeon\"", shown);
            Assert.Contains("Body: text \"(EASY)\"", shown);
        }
    }
}
