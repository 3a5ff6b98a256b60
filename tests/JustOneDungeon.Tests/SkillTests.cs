// The skill tree and the active skills, and the tree's rules.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class SkillTests
    {
        /// <summary>Walks from the start to the skill station.</summary>
        private static readonly string[] ToStation = { "hold W D", "wait 7.8", "release W D" };

        /// <summary>Keypad exp, levels bought at once at the level-up NPC (each may give a skill point), then on to the skill station.</summary>
        private static readonly string[] WithPoints = { "press KeypadMultiply", "press KeypadMultiply", "hold S A", "wait 1.76", "release S A", "hold A", "wait 0.86", "release A",
            "hold E LeftControl", "wait 1.5", "release E LeftControl", "hold D", "wait 7.86", "release D", "hold W", "wait 7", "release W" };

        private static string Points(Play play) => play.Do("screen").Split("SkillTreeUi/Points: text \"")[1].Split('"')[0];

        [Fact]
        public void PointBuysTheDashWhichFiresOnSpace_TheArrowRainHitsTheDummyOnceATick()
        {
            using var play = new Play();
            play.Game(WithPoints);
            play.Do("press E", "wait 3", "press Return");
            var before = Points(play);
            var bought = play.Do("click Skill0", "screen");
            Assert.Contains("Skill0/Text: text \"1/4\"", bought);
            Assert.Contains("SpaceAbility/Icon: image abilitiesIconsSprite1", bought);
            Assert.Equal(int.Parse(before.Split("\\n")[1]) - 1, int.Parse(Points(play).Split("\\n")[1]));
            play.Do("press Escape", "wait 5.1");
            var from = SceneKit.Find("Player").transform.position;
            var dashed = play.Do("press Space", "wait 0.3", "screen");
            Assert.True(Vector3.Distance(SceneKit.Find("Player").transform.position, from) > 0.2f);
            Assert.Contains("SpaceAbility/Cooldown: text \"5\"", dashed);
            Assert.Contains("SpaceAbility: image - fill 0.0", dashed);

            // Down the tree to the arrow rain (Q): away from the dummy it hits nothing, on it once a tick.
            var stats = SceneKit.Find("Player").GetComponent<PlayerStats>();
            stats.ChangeSkillPoints(115);
            play.Do("press E", "wait 0.1");
            foreach (var (skill, times) in new[] { (0, 3), (2, 3), (3, 6), (7, 2), (8, 100), (9, 1) })
                for (int i = 0; i < times; i++) play.Do("click Skill" + skill);
            var away = play.Do("press Escape", "wait 20", "mouse 0 2", "press Q", "wait 3", "screen");
            Assert.Contains("QAbility/Cooldown: text \"17\"", away);
            Assert.DoesNotContain("Damage", away);
            var rain = play.Do("wait 17.1", "mouse 2 0", "press Q", "wait 2.1", "screen");
            Assert.Equal(3, rain.Split($"- {stats.getDmg(false) + 1} Damage\"").Length - 1);
        }

        [Fact]
        public void InvincibleCoolsDownSixtySecondsAfterALoadToo()
        {
            using var play = new Play();
            play.Game(Play.StartChest.Concat(new[] { "hold D", "wait 3.43", "release D", "hold W", "wait 2.2", "release W" }).Concat(WithPoints).ToArray());
            SceneKit.Find("Player").GetComponent<PlayerStats>().ChangeSkillPoints(19);
            play.Do("press E", "wait 3", "press Return");
            foreach (var (skill, times) in new[] { (0, 4), (1, 6), (5, 4), (6, 3), (11, 2) })
                for (int i = 0; i < times; i++) play.Do("click Skill" + skill);
            Assert.Contains("RAbility/Cooldown: text \"60\"", play.Do("screen"));
            play.Do("press Escape", "press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E");
            Assert.Contains("RAbility/Cooldown: text \"60\"", play.Game("wait 0.5", "screen"));
        }

        [Fact]
        public void TankTreeRefusesWithoutPointParentOrRoomLeft()
        {
            using var play = new Play();
            play.Save("ClassData", "Zoomer23");
            play.Game(ToStation);
            var tree = play.Do("press E", "wait 3", "press Return", "screen");
            Assert.Contains("Skill0/Text: text \"0/5\"", tree);
            Assert.Contains("Skill11/Text: text \"0/3\"", tree);
            var refused = play.Do("click Skill0", "screen");
            Assert.Contains("Skill0/Text: text \"0/5\"", refused);
            Assert.Contains("NotEnoughSkillPointsText: text", refused);
            Assert.Contains("cantBeUpgradedText: text", play.Do("click Skill1", "screen"));

            play.Do("press Escape", "hold S", "wait 7", "release S", "hold A", "wait 7.86", "release A", "press KeypadMultiply", "press KeypadMultiply", "press KeypadMultiply",
                "hold E LeftControl", "wait 1.5", "release E LeftControl", "hold D", "wait 7.86", "release D", "hold W", "wait 7", "release W", "press E");
            var stats = SceneKit.Find("Player").GetComponent<PlayerStats>();
            for (int i = 0; i < 5; i++) play.Do("click Skill0");
            Assert.Contains("MaxUpgradedText: text", play.Do("click Skill0", "screen"));
            int damage = stats.getDmg();
            var second = play.Do("click Skill1", "click Skill4", "screen");
            Assert.Contains("Skill1/Text: text \"1/6\"", second);
            Assert.Equal(damage + 10, stats.getDmg());
            Assert.Contains("Skill4/Text: text \"0/50\"", second);
            Assert.Contains("cantBeUpgradedText: text", second);
        }

        [Fact]
        public void PaladinShieldStoneLandsAtTheMouseAndTheSaveKeepsIt()
        {
            using var play = new Play();
            play.Save("ClassData", "BabyBoomer45");
            // The start chest first, which unlocks the options room where the save NPC stands.
            play.Game(Play.StartChest.Concat(new[] { "hold D", "wait 3.43", "release D", "hold W", "wait 2.2", "release W" }).Concat(WithPoints).ToArray());
            var tree = play.Do("press E", "wait 3", "press Return", "screen");
            Assert.Contains("Skill0/Text: text \"0/4\"", tree);
            Assert.Contains("Skill1/Text: text \"\"", tree);
            play.Do("click Skill0", "press Escape", "wait 5.1", "mouse 4 2.5", "press Space", "wait 0.2");
            var stone = play.Do("show SkillsProjectiles/*HolyStone");
            Assert.Contains("active at (4, 2.5)", stone);
            Assert.Contains("_thisType=Shield", stone);
            Assert.NotNull(SceneKit.Find("SkillsProjectiles/*HolyStone/HolyStoneShieldPf(Clone)"));
            play.Do("wait 10");
            Assert.Null(SceneKit.Find("SkillsProjectiles/*HolyStone"));

            play.Do("press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E");
            var loaded = play.Game("wait 0.5", "show SkillStation", "screen");
            Assert.Contains("whichUpgrade=1 isActive=True", loaded);
            Assert.Contains("SpaceAbility/Cooldown: text \"5\"", loaded);
        }
    }
}
