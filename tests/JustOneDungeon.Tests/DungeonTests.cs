// The dungeon run and the rules it rests on: level progression and the boss level, death and retry, the timer,
// the quick mode.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class DungeonTests
    {
        private static Vector3 Player => SceneKit.Find("Player").transform.position;
        /// <summary>The sword from the F2 panel, equipped.</summary>
        private static readonly string[] Sword = { "wait 1", "press F2", "click AddWeapon2", "press F2", "press Tab", "wait 0.1", "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab" };
        private static int Level => EnemyManager.Instance.getDungeonLvL();

        /// <summary>Walks one axis at a time to the point, as a player steering by the screen.</summary>
        private static void WalkTo(Play play, float x, float y)
        {
            for (int i = 0; i < 400 && Mathf.Abs(Player.x - x) > 0.05f; i++) play.Do(Player.x < x ? "hold D" : "hold A", "wait 0.03", "release D", "release A");
            for (int i = 0; i < 400 && Mathf.Abs(Player.y - y) > 0.05f; i++) play.Do(Player.y < y ? "hold W" : "hold S", "wait 0.03", "release W", "release S");
        }

        /// <summary>Stands where only next-level portal k's trigger is touched, so that E takes that one.</summary>
        private static void StandAtPortal(Play play, int k)
        {
            var portals = Enumerable.Range(0, 3).Select(i => SceneKit.Find("DungeonPortalPf" + i + "(Clone)")).Where(p => p != null).Select(p => p.transform.position).ToList();
            var target = SceneKit.Find("DungeonPortalPf" + k + "(Clone)").transform.position;
            var spots = from dx in new[] { 0f, 0.25f, -0.25f } from dy in new[] { 0f, 0.25f, -0.25f } select target + new Vector3(dx, dy);
            var spot = spots.First(s => portals.All(p => p == target || Mathf.Abs(s.x - p.x) > 0.41f || Mathf.Abs(s.y - p.y) > 0.41f));
            WalkTo(play, spot.x, spot.y);
        }

        [Fact]
        public void PortalInKillAndNextLevel()
        {
            using var play = new Play();
            play.Game(new[] { "wait 1", "press U", "wait 1" }.Concat(Sword).ToArray()); // U reloads the scene: the portals are those of the new one
            var shown = play.Do("hold S", "wait 4.9", "release S", "screen");
            Assert.Contains("Header: text \"Dungeon - LvL: 0\"", shown);
            Assert.Contains("TimerUi/Time: text \"45\"", shown);
            Assert.DoesNotContain("'EnemyManager' is inactive", shown); // the old scene's manager has left the portal's event
            var area = EnemyManager.Instance.thisSpawnLocation.position;
            WalkTo(play, area.x, area.y);
            Assert.DoesNotContain("Press E to enter", play.Do("press E", "screen"));
            Assert.Equal(0, Level);

            play.Do("mouse " + (area.x + 20) + " " + area.y, "hold Mouse0");
            WalkTo(play, area.x + 12, area.y);
            play.Do("mouse " + (area.x - 20) + " " + area.y);
            for (int i = 0; i < 30 && EnemyManager.Instance.EnemyAlive.Any(e => !e.GetComponent<Enemy>().isDead()); i++) play.Do("wait 0.5");
            shown = play.Do("release Mouse0", "wait 0.5", "screen");
            Assert.DoesNotContain("Canvas/Gold: text \"0\"", shown);
            Assert.DoesNotContain("Canvas/Exp: text \"0\"", shown);
            Assert.DoesNotContain("TimerUi", shown);

            StandAtPortal(play, 2);
            Assert.Contains("You have to defeat the first boss!", play.Do("press E", "screen"));
            Assert.Equal(0, Level);
            StandAtPortal(play, 0);
            Assert.Contains("Press E to enter", play.Do("screen"));
            play.Do("press E");
            Assert.Equal(1, Level);
            Assert.Equal(new Vector3(-1, -2.5f), Player);
            Assert.Contains("Header: text \"Dungeon - LvL: 1\"", play.Do("hold D", "wait 1.4", "release D", "hold S", "wait 1.6", "release S", "screen"));
        }

        [Fact]
        public void DropsBossEveryTenLevelsAndDeathDropsTheLevel()
        {
            using var play = new Play();
            play.Game(Sword.Concat(Enumerable.Repeat("press L", 10)).Concat(new[] { "wait 2.6", "press Space", "wait 2.6", "press Space" }).ToArray()); // the kill and level statues' cards
            Assert.Equal(10, Level);
            var drops = play.Do("screen");
            Assert.Contains("Panel/Name: text \"Head\"", drops);
            Assert.Contains("Panel/Name: text \"ChestPlate\"", drops);
            Assert.DoesNotContain("Canvas/Gold: text \"0\"", drops);
            play.Do("hold S", "wait 1.6", "release S");
            Assert.Equal(EnemyManager.Instance.SpawnPos.GetChild(0).position.y, Player.y, 0);
            WalkTo(play, 100, -2);
            Assert.DoesNotContain("Press E to enter", play.Do("press E", "screen"));
            Assert.Equal(10, Level);

            var boss = EnemyManager.Instance.EnemyAlive.Single();
            Assert.True(EnemyManager.Instance.isBoss);
            WalkTo(play, boss.position.x - 0.5f, boss.position.y);
            var shown = play.Do("wait 0.5", "screen");
            Assert.Contains("Canvas/BossSlider: slider 110/110", shown);
            Assert.Contains("BossSlider/Names/Name: text \"Gorbak\"", shown);
            Assert.Contains("BossSlider/Names/Title: text", shown);

            play.Do("mouse " + boss.position.x + " " + boss.position.y, "hold Mouse0", "wait 1", "release Mouse0", "wait 8");
            shown = play.Do("screen");
            Assert.Contains("DeathScreen/Retry/Text: text \"Retry\"", shown);
            Assert.Equal(1, Level);
            shown = play.Do("click Retry", "screen");
            Assert.DoesNotContain("DeathScreen", shown);
            Assert.Contains("Canvas/Health: text \"1/12\"", shown);
            Assert.Equal(new Vector3(0, -2.5f), Player);
        }

        [Fact]
        public void RaisedWorldLevelSpawnsMostlyItsNewestEnemies()
        {
            using var play = new Play();
            play.Game("wait 1");
            EnemyManager.Instance.thisWorldLevel = new worldLevelInformation(2); // as the first world dungeon leaves it
            var spawned = new System.Collections.Generic.List<string>();
            for (int lvl = 1; lvl < 20; lvl++)
            {
                play.Do("press L");
                if (lvl > 10) spawned.AddRange(EnemyManager.Instance.EnemyAlive.Select(e => e.name));
            }
            // Half the picks are from the newest tier (Flame Juggler, Syphon, Spiweb, Red Magnus), half from all seven.
            int oldest = spawned.Count(n => n.StartsWith("SkeletonEnemyPf") || n.StartsWith("JumpingEnemyPf") || n.StartsWith("WallEnemyPf"));
            Assert.True(spawned.Count > 20 && oldest < spawned.Count * 0.4, oldest + " of " + spawned.Count + " from the oldest tier");
        }

        [Fact]
        public void TimerQuickModeAndSaveAndQuit()
        {
            using var play = new Play();
            play.Game("wait 1", "hold S", "wait 4.07", "release S", "hold D", "wait 6.43", "release D", "hold S", "wait 3", "release S");
            Assert.Contains("Can't enter if Dungeon Level was never reached!", play.Do("screen"));
            Assert.Equal(-3.2f, Player.y, 1);

            play.Do("press L", "press L", "hold S", "wait 1.6", "release S");
            Assert.Contains("TimerUi/Time: text \"45\"", play.Do("screen"));
            var shown = play.Do("wait 45.5", "screen");
            Assert.Contains("TimerUi/Time: text \"0\"", shown);
            shown = play.Do("wait 1", "screen");
            Assert.DoesNotContain("TimerUi", shown);
            Assert.Equal(1, Level);
            Assert.Equal(new Vector3(0, -2.5f), Player);

            play.Do("hold S", "wait 0.5", "release S", "hold D", "wait 6.43", "release D", "hold S", "wait 0.7", "release S");
            Assert.InRange(Player.y, -30.5f, -29.5f);
            Assert.Equal(100, Player.x, 1);
            Assert.False(GameManager.instance.GetNormalMode());
            Assert.Equal(EnemyManager.Instance.EnemyAlive[0].position, SceneKit.Find("FastModeSpawn").transform.position);
            play.Do("hold A", "wait 4", "release A");
            Assert.True(GameManager.instance.GetNormalMode());
            Assert.Equal(-2.5f, Player.y, 2);

            play.Do(Enumerable.Repeat("press N", 12).ToArray());
            Assert.Contains("DeathScreen/SaveAndQuit/Text: text \"Save and quit\"", play.Do("wait 1", "screen"));
            Assert.Equal(1, Level);
            play.Do("click SaveAndQuit");
            Assert.NotNull(play.Saved("DataToSave"));
            Assert.True(Engine.QuitRequested);
        }
    }
}
