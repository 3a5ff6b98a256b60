// Weapons against the training dummy and weapon abilities, and the rules they rest on.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class WeaponTests
    {
        /// <summary>A class-1 player (damage 2) with weapon k from the debug panel equipped, standing at the dummy.</summary>
        private static Play Armed(int weapon, params string[] commands)
        {
            var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game("wait 1", "press F2", "click AddWeapon" + weapon, "press F2", "press Tab", "wait 0.1",
                "drag Slots/Slot0/ItemUiPf(Clone) Equipment/Weapon", "press Tab", "hold D", "wait 2", "release D", "mouse 2 0");
            play.Do(commands);
            return play;
        }

        [Fact]
        public void SpearHitsTheDummy()
        {
            using var play = Armed(4, "wait 3");
            var shown = play.Do("hold LeftControl", "wait 0.5", "release LeftControl", "screen");
            Assert.Contains("text \"- 2 Damage\"", shown);
        }

        [Fact]
        public void NunchucksHonourTheShootLock_ADoubleShotStrikesOnceMore()
        {
            using var play = Armed(5, "wait 3");
            play.Do("hold LeftControl", "wait 0.1", "press Tab", "wait 5");
            Assert.DoesNotContain("Damage", play.Do("wait 3", "screen", "release LeftControl"));

            // At a double-shot chance of 100 % the dagger's and the scythe's strike is followed by one more, not by a chain of them.
            foreach (var weapon in new[] { 7, 8 })
            {
                using var chance = Armed(weapon, "wait 3");
                SceneKit.Find("Player").GetComponent<PlayerStats>().ChangeDoubleShot(100);
                var shown = chance.Do("press LeftControl", "wait 0.8", "screen");
                Assert.Contains("DoubleShot :)!", shown);
                Assert.DoesNotContain("x DoubleShot", shown);
            }
        }

        [Fact]
        public void CooldownAndShootLock()
        {
            using var play = Armed(2, "wait 3");
            Assert.Contains("text \"- 2 Damage\"", play.Do("hold Mouse0", "wait 1.5", "release Mouse0", "screen"));
            Assert.DoesNotContain("2x - 2 Damage", play.Do("screen"));
            Assert.Contains("2x - 2 Damage", play.Do("hold Mouse0", "wait 0.5", "release Mouse0", "screen"));
            play.Do("wait 3", "press Tab", "hold Mouse0", "wait 2", "release Mouse0");
            Assert.DoesNotContain("Damage", play.Do("screen"));
            var speed = AttackSpeedCalculator.instance;
            Assert.Equal(1.8f, speed.GetAttackSpeed(2), 3);
            SceneKit.Find("Player").GetComponent<PlayerStats>().ChangeAttackSpeedMod(50);
            Assert.Equal(1.35f, speed.GetAttackSpeed(2), 3);
        }

        [Fact]
        public void EffectivenessByWeapon()
        {
            using var play = new Play();
            play.Game("wait 1");
            var rules = CalculateEnemyDamage.Instance;
            Assert.Equal(6, rules.CalculateDamage(8, 8, 0).Item1);
            Assert.Equal(ColorAssets.Instance.NotEffectiveDamage, rules.CalculateDamage(8, 8, 0).Item2);
            Assert.Equal(10, rules.CalculateDamage(8, 7, 1).Item1);
            Assert.Equal(8, rules.CalculateDamage(8, 0, 0).Item1);
            Assert.Equal(8, rules.CalculateDamage(8, -2, 4).Item1);
            Assert.Equal(1, rules.CalculateDamage(0, 3, 3).Item1);
        }

        [Fact]
        public void AbilitiesAndTheirCooldown()
        {
            using var play = Armed(3, "wait 5");
            var shown = play.Do("press Mouse1", "wait 1.5", "screen");
            Assert.Contains("3x - 2 Damage", shown);
            Assert.Contains("AbilityInHand/Cooldown: image - fill 0.7", shown);
            Assert.DoesNotContain("4x", play.Do("press Mouse1", "wait 1.5", "screen"));

            using var staff = Armed(1, "wait 5");
            Assert.Contains("- 50 Damage", staff.Do("press Mouse1", "wait 3", "screen"));

            // The whip's fire trail runs toward the mouse a step apart, though the camera stands back from the player.
            using var whip = Armed(6, "wait 5", "press Mouse1", "wait 0.35");
            var from = SceneKit.Find("Player").transform.position;
            Assert.Contains(SceneKit.Find("WeaponsAbilityStaticContainer").transform.Cast<Transform>(), t => t.position.x > from.x + 1.5f);
        }

        [Fact]
        public void ScytheMarkedKillRaisesACompanionSkeleton()
        {
            using var play = Armed(8, "press F2", "type EnemyInput 0", "click SpawnEnemy", "press F2", "press F1", "wait 5", "hold W", "wait 0.5", "release W", "mouse -30 0");
            play.Do("press Mouse1", "hold LeftControl", "wait 1", "release LeftControl", "wait 0.5");
            Assert.True(SceneKit.Find("DebugClass/SkeletonEnemyPf(Clone)").GetComponent<Enemy>().isDead());
            Assert.NotNull(SceneKit.Find("SkeletonSpawner/CompanionSkeleton(Clone)"));
        }
    }
}
