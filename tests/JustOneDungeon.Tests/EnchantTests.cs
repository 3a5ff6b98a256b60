// Enemy enchants from the debug panel's enchant input, and the enchant rules they rest on.
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class EnchantTests
    {
        /// <summary>
        /// A class-1 player (damage 2, 10 health) with the bow equipped in the debug room, one step toward the enemies
        /// spawned from the F2 panel at debug level lvl: each (enchant, enemy) pair in turn, -1 for no enchant; the
        /// dungeon raised by L first as often as asked.
        /// </summary>
        private static Play Enchanted(int lvl, bool paused, int dungeon, params (int enchant, int enemy)[] spawns)
        {
            var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game();
            for (int i = 0; i < dungeon; i++) play.Do("press L", "wait 0.2");
            if (dungeon > 0) play.Do("wait 2.6", "press Space"); // the kill statue's card
            play.Do("press F2", "click AddWeapon3", "press F2", "press Tab", "wait 0.1",
                "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab", "press F1", "wait 0.2", "press F2", "type textLvL " + lvl);
            foreach (var (enchant, enemy) in spawns)
                play.Do("type textEnchant " + enchant, "type EnemyInput " + enemy, "click SpawnEnemy");
            if (paused) play.Do("click PauseEnemies");
            play.Do("press F2", "hold W", "wait 0.5", "release W", "mouse -30 0");
            return play;
        }

        /// <summary>The player's health on the HUD.</summary>
        private static int Hud(string screen) => int.Parse(System.Text.RegularExpressions.Regex.Match(screen, "Canvas/Health: text \"(\\d+)/").Groups[1].Value);

        [Fact]
        public void TheButcherShowsItsLabelAndHooksThePlayer()
        {
            using var play = Enchanted(0, false, 0, (8, 0));
            var shown = play.Do("wait 4", "screen");
            Assert.Contains("EnchantManager/EnchantUiPf(Clone)/Panel/Text: text \"The Butcher\"", shown);
            Assert.Contains("Stunned for", shown);
            Assert.Equal(SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)").transform.position.y, SceneKit.Find("Player").transform.position.y, 1);
        }

        [Fact]
        public void AuraBuffsNeighboursAndScalingGrows()
        {
            using var aura = Enchanted(11, true, 0, (0, 9), (-1, 0));
            aura.Do("wait 1");
            Assert.True(SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)").GetComponent<Enemy>().getDmg() > 16);
            Assert.Equal(16, SceneKit.Find("DebugClass/NecromancerEnemyPf(Clone)").GetComponent<Enemy>().getDmg());
            // The buffed skeleton's defense takes the bow's 2 damage away; it does not turn the hit into a heal.
            var bar = SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)/HealthBar").GetComponent<EnemyHealthBar>();
            var health = typeof(EnemyHealthBar).GetField("currentHealth", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            float full = (float)health.GetValue(bar);
            Assert.Contains("<1 Health", aura.Do("hold LeftControl", "wait 1", "release LeftControl", "screen"));
            Assert.Equal(full, (float)health.GetValue(bar));

            using var scaling = Enchanted(0, false, 3, (14, 0));
            Assert.Contains("Scale Enchanted", scaling.Do("wait 1", "screen"));
            var skeleton = SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)").GetComponent<Enemy>();
            Assert.Contains("Scaling Dmg", scaling.Do("wait 6", "screen"));
            Assert.True(skeleton.getDmg() > 1);
        }

        [Fact]
        public void IceAreaPausedInItsFirstMomentOutlastsTheOptionsRoom()
        {
            using var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game(Play.StartChest);
            play.Do("press F1", "wait 0.2", "press F2", "type textLvL 0", "type textEnchant 10", "type EnemyInput 0", "click SpawnEnemy", "click PauseEnemies",
                "press F2", "hold W", "wait 0.5", "release W", "hold D", "wait 0.25", "release D");
            var area = SceneKit.Find("EnemyManager/EnemyProjectilesContainer/AreaToStunSnarePf(Clone)");
            play.Do("press Escape", "wait 2", "press Escape", "wait 1");
            Assert.True(area != null, "the area lasts its random 4 to 9 s");
            Assert.DoesNotContain("Stunned", play.Do("screen"));
        }

        [Fact]
        public void ExplosiveBlowsUpOnDeathAndGreedTakesGold()
        {
            using var explosive = Enchanted(0, false, 0, (6, 0));
            explosive.Do("wait 1", "hold LeftControl", "wait 1", "release LeftControl");
            Assert.NotNull(SceneKit.Find("DebugClass/ExplosiveArea(Clone)"));
            int before = Hud(explosive.Do("screen"));
            Assert.Equal(before - 1, Hud(explosive.Do("wait 1.5", "screen")));
            Assert.Null(SceneKit.Find("DebugClass/ExplosiveArea(Clone)"));

            using var greed = Enchanted(0, true, 0, (13, 0));
            Assert.Contains("From you!", greed.Do("wait 8", "screen"));
        }
    }
}
