// Enemy kinds from the debug panel and EnemyManager and the enemy debuffs, and the rules they rest on.
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// A class-1 player (damage 2, 10 health) with weapon k equipped in the debug room, facing enemy e of dungeon
        /// level lvl spawned from the F2 panel (paused with the panel's button if asked), one step toward it.
        /// </summary>
        private static Play Facing(int weapon, int enemy, int lvl, bool paused = false)
        {
            var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game("press F2", "click AddWeapon" + weapon, "press F2", "press Tab", "wait 0.1",
                "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab", "press F1", "wait 0.2",
                "press F2", "type textLvL " + lvl, "type EnemyInput " + enemy, "click SpawnEnemy");
            if (paused) play.Do("click PauseEnemies");
            play.Do("press F2", "hold W", "wait 0.5", "release W", "mouse -30 0");
            return play;
        }

        private static T Get<T>(string path) where T : Component => SceneKit.Find(path).GetComponent<T>();

        /// <summary>The enemy's health as its health bar holds it.</summary>
        private static float Health(string enemy) => (float)typeof(EnemyHealthBar)
            .GetField("currentHealth", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(Get<EnemyHealthBar>(enemy + "/HealthBar"));

        [Fact]
        public void SkeletonHitsThePlayerAndDiesWithItsDrops()
        {
            using var play = Facing(3, 0, 2);
            Assert.Contains("Canvas/Health: text \"7/10\"", play.Do("wait 1", "screen"));
            Assert.Equal(3f, Health("DebugClass/SkeletonEnemyPf(Clone)"));
            var shown = play.Do("hold LeftControl", "wait 3", "release LeftControl", "screen");
            Assert.True(Get<Enemy>("DebugClass/SkeletonEnemyPf(Clone)").isDead());
            Assert.Contains("Canvas/Gold: text \"1\"", shown);
            Assert.Contains("Canvas/Exp: text \"1\"", shown);
            play.Do("wait 2.5");
            Assert.Null(SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)"));
            Assert.Contains("Current Enemy: not viable! (between 0, 14)", play.Do("press F2", "type EnemyInput x", "screen"));
        }

        [Fact]
        public void WhipFlameOnAnEnemyShowsItsIconTicksAndEnds()
        {
            using var play = Facing(6, 0, 20, paused: true);
            const string skeleton = "DebugClass/SkeletonEnemyPf(Clone)";
            var shown = play.Do("wait 5", "press Mouse1", "wait 2.5", "screen");
            Assert.Contains("DebuffContainer/DebuffShowerPf(Clone)/SingleDebuffShowPf(Clone): image", shown);
            Assert.True(Get<EnemyHealthBar>(skeleton + "/HealthBar").HasFlameDebuff());
            float burning = Health(skeleton);
            Assert.True(burning < 71, "the flame ticks");
            Assert.DoesNotContain("SingleDebuffShowPf", play.Do("wait 10", "screen"));
            float burnt = Health(skeleton);
            Assert.True(burnt < burning);
            play.Do("wait 2");
            Assert.Equal(burnt, Health(skeleton));
            Assert.Contains("Canvas/Health: text \"10/10\"", play.Do("screen"));
        }

        [Fact]
        public void FlameAgainRestartsItsTenTicks_TheLastEndsIt_OnEveryEnemyKind()
        {
            using var play = Facing(6, 0, 20, paused: true);
            const string skeleton = "DebugClass/SkeletonEnemyPf(Clone)";
            play.Do("wait 5", "press Mouse1", "wait 5.5", "press Mouse1", "wait 14");
            Assert.Equal(71f - 2 * (5 + 10), Health(skeleton));
            Assert.False(Get<EnemyHealthBar>(skeleton + "/HealthBar").HasFlameDebuff());

            using var mage = Facing(6, 13, 20, paused: true);
            mage.Do("wait 5", "press Mouse1", "wait 3");
            Assert.True(Health("DebugClass/CCMagePf(Clone)") < 71, "the flame ticks on the CC mage");
        }

        [Fact]
        public void FourthFistHitStunsTheEnemyForItsTime()
        {
            using var play = Facing(0, 0, 20, paused: true);
            play.Do("wait 1", "hold W", "wait 0.4", "release W", "wait 1");
            var punches = "";
            for (int i = 0; i < 7 && !punches.Contains("Stunned"); i++)
                punches += play.Do("mouse -30 0", "hold LeftControl", "wait 0.05", "release LeftControl", "wait 1.5", "hold W", "wait 0.2", "release W", "screen");
            Assert.Contains("Stacks: text \"3\"", punches);
            Assert.Contains("text \"Stunned\"", punches);
            var skeleton = SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)").transform;
            var held = skeleton.position;
            play.Do("press F2", "click ContinueEnemies", "press F2", "wait 0.5");
            Assert.Equal(held, skeleton.position);
            play.Do("wait 3");
            Assert.NotEqual(held, skeleton.position);
        }

        [Fact]
        public void ProjectilesStunAndSummonsHit()
        {
            using var necromancer = Facing(3, 9, 0);
            necromancer.Do("wait 1");
            var raised = SceneKit.Find("EnemyManager/EnemyProjectilesContainer/NecroSkeletonPf(Clone)");
            Assert.Contains(raised.Components, c => c.GetType().Name == "SkeletonClass");
            Assert.DoesNotContain("Canvas/Health: text \"10/10\"", necromancer.Do("wait 2", "screen"));

            using var mage = Facing(3, 13, 0);
            var shown = mage.Do("wait 3", "screen");
            Assert.Contains("Stunned for 3 Seconds", shown);
            Assert.DoesNotContain("Canvas/Health: text \"10/10\"", shown);
        }

        [Fact]
        public void BossLevelScalesTheBossAndTheDebugBossFightsWithItsBar()
        {
            using var play = new Play();
            play.Game("press L", "press L", "press L", "press L", "press L", "press L", "press L", "press L", "press L", "press L", "wait 3");
            var boss = Get<SkeletonEnemy>("EnemyManager/SpawnPos/SkeletonEnemyPf(Clone)");
            Assert.True(EnemyManager.Instance.isBoss);
            Assert.Equal(26, boss.getDmg());
            Assert.Equal(110, boss.getStartingHealth());

            using var debug = new Play();
            debug.Save("ClassData", "Zoomer23");
            debug.Game("press F2", "click AddWeapon3", "click BossOn", "type EnemyInput 0", "click SpawnEnemy", "press F2",
                "press Tab", "wait 0.1", "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab", "press F1", "wait 0.2",
                "hold W", "wait 0.5", "release W", "mouse -30 0", "wait 1");
            Assert.True(SceneKit.Find("BossSlider").activeSelf);
            Assert.Contains("Immortal", debug.Do("hold LeftControl", "wait 1", "screen"));
            Assert.Contains("Canvas/Gold: text \"3\"", debug.Do("wait 5", "release LeftControl", "screen"));
            Assert.False(SceneKit.Find("BossSlider").activeSelf);
        }

        [Fact]
        public void FireDashesAwayFromThePlayer_JumperLandsOnItsCircleAndTurnsSolid_WallTouchHurts()
        {
            using var fire = Facing(3, 1, 0);
            fire.Do("wait 1.5");
            var dashed = SceneKit.Find("DebugClass/SpinningFireEnemyPf(Clone)").transform.position;
            Assert.InRange(dashed.x, -30.1f, -29.9f);
            Assert.True(dashed.y > 1, "the dash goes three units from the enemy, away from the player below it");

            using var jumper = Facing(3, 3, 0);
            const string jumping = "DebugClass/JumpingEnemyPf(Clone)";
            Assert.True(Get<BoxCollider2D>(jumping + "/HealthBar").isTrigger);
            jumper.Do("wait 1.2");
            var landing = (Vector3)typeof(JumpingEnemy).GetField("lastPos", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Get<JumpingEnemy>(jumping));
            Assert.Equal(landing, SceneKit.Find(jumping + "/JumpCirclePf(Clone)").transform.position);
            jumper.Do("wait 0.5");
            Assert.False(Get<BoxCollider2D>(jumping + "/HealthBar").isTrigger);

            using var wall = Facing(3, 4, 2);
            Assert.Contains("Canvas/Health: text \"10/10\"", wall.Do("screen"));
            Assert.Contains("Canvas/Health: text \"0/10\"", wall.Do("hold W", "wait 0.7", "release W", "wait 1", "screen"));
        }

        [Fact]
        public void PauseKeepsTheGreenLightsTimeAndTheCastsAndHoldsTheSecondFireball()
        {
            using var doll = Facing(3, 7, 0);
            const string sprite = "show DebugClass/NoInputEnemyPf(Clone)/Sprite";
            doll.Do("wait 1", "press F2", "click PauseEnemies", "wait 5", "click ContinueEnemies", "press F2");
            Assert.DoesNotContain("sprite=RedSprite", doll.Do("wait 0.5", sprite));
            Assert.Contains("sprite=RedSprite", doll.Do("wait 2", sprite));

            using var mage = Facing(3, 8, 0);
            const string second = "EnemyManager/EnemyProjectilesContainer/FireBallPf(Clone)(Clone)";
            mage.Do("wait 9", "press F2", "click PauseEnemies", "press F2");
            var held = SceneKit.Find(second).transform.position;
            mage.Do("wait 1");
            Assert.Equal(held, SceneKit.Find(second).transform.position);

            using var boss = new Play();
            boss.Save("ClassData", "Zoomer23");
            boss.Game("press F1", "wait 0.2", "press F2", "click BossOn", "type EnemyInput 8", "click SpawnEnemy", "press F2", "hold W", "wait 0.5", "release W");
            var caster = Get<CircleMageEnemy>("DebugClass/CircleMageEnemyPf(Clone)");
            var casting = typeof(CircleMageEnemy).GetField("isAnimating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < 100 && !(bool)casting.GetValue(caster); i++) boss.Do("wait 0.05");
            boss.Do("press F2", "click PauseEnemies", "wait 3", "click ContinueEnemies", "press F2", "wait 1");
            Assert.True((bool)casting.GetValue(caster), "the boss's two-second cast keeps the time it had left");
        }

        [Fact]
        public void CircleMageBossRingSpawnsAroundThePlayer_OpensAfterTwoSeconds_HitsForMaxHealthWhenItCloses()
        {
            using var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game("press F1", "wait 0.2", "press F2", "click BossOn", "type EnemyInput 8", "click SpawnEnemy", "press F2", "hold W", "wait 0.5", "release W");
            const string ring = "EnemyManager/EnemyProjectilesContainer/CircleWithoutHole(Clone)";
            for (int i = 0; i < 50 && SceneKit.Find(ring) == null; i++) play.Do("wait 0.1");
            Assert.Equal(SceneKit.Find("Player").transform.position, SceneKit.Find(ring).transform.position);
            var shown = play.Do("wait 1.9", "screen", "show " + ring);
            Assert.DoesNotContain("- 10 Health", shown);
            Assert.Contains("sprite=CircleWithoutHole", shown);
            Assert.Contains("sprite=CircleWithHole", play.Do("wait 0.2", "show " + ring));
            Assert.Contains("- 10 Health", play.Do("wait 11", "screen"));
        }
    }
}
