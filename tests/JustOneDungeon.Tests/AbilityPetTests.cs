// The ability shop and its six passive abilities, the pet shop and its six pets and the support pet's
// buff, and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class AbilityPetTests
    {
        private static PlayerStats Stats => SceneKit.Find("Player").GetComponent<PlayerStats>();
        private static Ability Active(string name) => SceneKit.Find("Player/TargetManager/" + name + "Pf(Clone)").GetComponent<Ability>();

        /// <summary>The keys that walk the player dx, dy at the player's speed of 0.7 a second.</summary>
        private static string[] Walk(float dx, float dy)
        {
            var keys = new List<string>();
            if (dx != 0) keys.AddRange(new[] { "hold " + (dx > 0 ? "D" : "A"), "wait " + System.Math.Abs(dx) / 0.7f, "release " + (dx > 0 ? "D" : "A") });
            if (dy != 0) keys.AddRange(new[] { "hold " + (dy > 0 ? "W" : "S"), "wait " + System.Math.Abs(dy) / 0.7f, "release " + (dy > 0 ? "W" : "S") });
            return keys.ToArray();
        }

        private static readonly string[] HoldE = { "hold E", "wait 1.2", "release E", "wait 0.2" };

        /// <summary>From the start to the level-up NPC, a level bought with all the exp, then up to the pet shop's first slot.</summary>
        private static string[] Levelled() => new[] { "wait 1" }.Concat(Walk(-1.5f, -0.9f)).Concat(new[] { "hold LeftControl" }).Concat(HoldE)
            .Concat(new[] { "release LeftControl" }).Concat(Walk(2, 4.2f)).ToArray();

        [Fact]
        public void AbilityBoughtAndUpgradedWithAnimaStrikesTheDummy()
        {
            using var play = new Play();
            play.Game(Walk(-3, 3.3f));
            var shown = play.Do(HoldE.Append("screen").ToArray());
            Assert.Contains("InteractableText: text \"To Unlock Lightning Ability for 100 Anima\"", shown);
            Assert.DoesNotContain("PassiveAbilityUI", shown);
            Stats.ChangeAnima(250, false);
            shown = play.Do(HoldE.Concat(new[] { "wait 2.5", "press Space" }).Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("Canvas/PassiveAbilityUI/AbilityImage: image AbilitySprite0", shown);
            Assert.Contains("Canvas/Anima: text \"50\"", shown);
            Assert.Contains("InteractableText: text \"To Upgrade Lightning Ability for 105 Anima\"", shown);
            shown = play.Do(Walk(4.4f, -3.3f).Concat(new[] { "wait 0.5", "screen" }).ToArray());
            Assert.Contains("text \"- 100 Damage\"", shown);
        }

        [Fact]
        public void DruideWolfRunsToTheDummyAndBites()
        {
            using var play = new Play();
            play.Game(Walk(-1, 3.3f));
            Stats.ChangeAnima(1000, false);
            var shown = play.Do(HoldE.Concat(new[] { "wait 2.5", "press Space" }).Concat(Walk(2.4f, -3.3f)).Concat(new[] { "wait 1.5", "screen" }).ToArray());
            Assert.Contains("Canvas/PassiveAbilityUI/AbilityImage: image AbilitySprite4", shown);
            Assert.Contains("text \"- 500 Damage\"", shown);
        }

        [Fact]
        public void OneAbilityActive_SwitchingBackIsFree()
        {
            using var play = new Play();
            play.Game(Walk(-3, 3.3f));
            Stats.ChangeAnima(300, false);
            play.Do(HoldE.Concat(new[] { "wait 2.5", "press Space" }).Concat(Walk(0.5f, 0)).Concat(HoldE).Concat(new[] { "wait 2.5", "press Space" }).ToArray());
            var shown = play.Do("screen");
            Assert.Contains("Canvas/PassiveAbilityUI/AbilityImage: image AbilitySprite1", shown);
            Assert.Contains("Canvas/Anima: text \"100\"", shown);
            Assert.False(Active("LightningAbility").isActive);
            Assert.True(Active("FlameRainAbility").isActive);
            shown = play.Do(Walk(-0.5f, 0).Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("Canvas/PassiveAbilityUI/AbilityImage: image AbilitySprite0", shown);
            Assert.Contains("Canvas/Anima: text \"100\"", shown);
            Assert.True(Active("LightningAbility").isActive);
            Assert.False(Active("FlameRainAbility").isActive);
        }

        [Fact]
        public void DamagePetBoughtWithGoldShootsTheDummy()
        {
            using var play = new Play();
            play.Game(new[] { "wait 1", "press KeypadMultiply" }.Concat(Levelled()).Concat(Enumerable.Repeat("press KeypadDivide", 5)).ToArray());
            int gold = Stats.GetGold();
            play.Do(HoldE);
            Assert.Equal(gold, Stats.GetGold());
            Assert.Null(SceneKit.Find("PetsContainer/DamagePetPf(Clone)"));
            var shown = play.Do(new[] { "press KeypadMultiply" }.Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("InteractableText: text \"To Upgrade Pet Damage by 2 for 202\"", shown);
            Assert.Equal(gold + 4800, Stats.GetGold());
            shown = play.Do(Walk(0.9f, -3.6f).Concat(new[] { "wait 2", "screen" }).ToArray());
            Assert.Contains("text \"- 30 Damage\"", shown);
            Assert.True(Vector2.Distance(SceneKit.Find("PetsContainer/DamagePetPf(Clone)").transform.position, SceneKit.Find("PetPosition0").transform.position) < 0.1f);
        }

        [Fact]
        public void OnePetAtATime_SupportBuffWithTimer_ReactivatingIsFree()
        {
            using var play = new Play();
            play.Game(Enumerable.Repeat("press KeypadMultiply", 5).Concat(Levelled()).Concat(Walk(0.5f, 0)).Concat(HoldE).ToArray());
            Assert.Equal(20, Stats.getLuck());
            Assert.NotNull(SceneKit.Find("PetsContainer/LuckPetPf(Clone)"));
            int dmg = Stats.getDmg(), shield = Stats.GetShield();
            play.Do(Walk(0.5f, 0).Concat(HoldE).Concat(new[] { "wait 1.5", "hover Canvas/BuffUiContainer/buffPf(Clone)", "wait 1" }).ToArray());
            var shown = play.Do("screen");
            Assert.Equal(0, Stats.getLuck());
            Assert.Equal(new[] { "SupportPetPf(Clone)" }, SceneKit.Find("PetsContainer").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
            Assert.Matches("buffPf\\(Clone\\)/Icon: image (DamageBuff|HealBuff|ShieldBuff|CantDieBuff)", shown);
            Assert.Matches("Body: text \"Remaining: 1[0-9]s", shown);
            int gold = Stats.GetGold();
            play.Do(new[] { "unhover Canvas/BuffUiContainer/buffPf(Clone)" }.Concat(Walk(-0.5f, 0)).Concat(HoldE).ToArray());
            Assert.Equal(gold, Stats.GetGold());
            Assert.Equal(20, Stats.getLuck());
            Assert.Null(SceneKit.Find("PetsContainer/SupportPetPf(Clone)"));
            Assert.DoesNotContain("buffPf", play.Do("wait 0.1", "screen")); // the buff ends with the pet
            Assert.Equal((dmg, shield), (Stats.getDmg(), Stats.GetShield()));
        }

        [Fact]
        public void AntiProjectilePetOnR_AoePetHitsAnArea_LonelyPet()
        {
            using var play = new Play();
            play.Game(Enumerable.Repeat("press KeypadMultiply", 8).Concat(Levelled()).Concat(Walk(1.5f, 0)).Concat(HoldE)
                .Concat(new[] { "wait 2.5", "press Space", "mouse 1.4 1.75", "press R", "wait 2" }).ToArray());
            var guard = SceneKit.Find("PetsContainer/ProjectilePetPf(Clone)");
            Assert.Equal("CollisionPet", guard.tag);
            Assert.True(Vector2.Distance(guard.transform.position, new Vector2(1.4f, 1.75f)) < 0.1f);
            var shown = play.Do(Walk(0.5f, 0).Concat(HoldE).Concat(Walk(0, -4)).Concat(new[] { "wait 0.5", "screen" }).ToArray());
            Assert.Null(SceneKit.Find("PetsContainer/ProjectilePetPf(Clone)"));
            Assert.Contains("text \"- 30 Damage\"", shown);
            shown = play.Do(Walk(0.5f, 2.7f).Concat(HoldE).Append("screen").ToArray());
            Assert.Contains("text \"Activated Lonley Pet\"", shown);
            Assert.NotNull(SceneKit.Find("PetsContainer/NotLonelyPetPf(Clone)"));
            Assert.Null(SceneKit.Find("PetsContainer/MultiDmgPetPf(Clone)"));
        }

        [Fact]
        public void GChangesTheTargetTheAbilityStrikes()
        {
            using var play = new Play();
            play.Game(Enumerable.Repeat("press KeypadMultiply", 5).Concat(Levelled()).Concat(Walk(-3f, 0)).ToArray());
            Stats.ChangeAnima(100, false);
            play.Do(HoldE.Concat(new[] { "wait 2.5", "press Space", "press I", "press F1", "wait 0.1" }).Concat(Walk(0, 1))
                .Concat(new[] { "press F2", "type textLvL 30", "type EnemyInput 0", "click SpawnEnemy", "click SpawnEnemy", "press F2", "wait 1" }).ToArray());
            var bars = SceneKit.Find("DebugClass").transform.Cast<Transform>().Where(t => t.Find("HealthBar") != null).Select(t => t.Find("HealthBar").gameObject).ToList();
            bool Hurt(GameObject bar) => !SceneKit.Show(bar).Contains("currentHealth=131 ");
            Assert.Equal(1, bars.Count(Hurt));
            play.Do("press G", "wait 1", "press G", "wait 1", "press G", "wait 1");
            Assert.True(bars.All(Hurt));
        }
    }
}
