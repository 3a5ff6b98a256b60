// J14 (upgrade shop, level-up and heal NPCs) and J15 (anima shop, reset, high score), played in the Game scene's town.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class ShopTests
    {
        private static PlayerStats Stats => SceneKit.Find("Player").GetComponent<PlayerStats>();

        /// <summary>Holds E (with Shift or Ctrl if given) long enough to interact, then lets go.</summary>
        private static string[] Interact(string mod = null) => mod == null
            ? new[] { "hold E", "wait 1.2", "release E", "wait 0.1" }
            : new[] { "hold " + mod, "hold E", "wait 1.2", "release E", "release " + mod, "wait 0.1" };

        /// <summary>Walks from where the player stands to (x, y): first across, then up or down.</summary>
        private static void Walk(Play play, float x, float y)
        {
            var at = SceneKit.Find("Player").transform.position;
            string Leg(string plus, string minus, float d) => Math.Abs(d) < 0.01f ? "wait 0" : $"hold {(d > 0 ? plus : minus)}\nwait {Math.Abs(d) / 0.7f:0.00}\nrelease {(d > 0 ? plus : minus)}";
            play.Do((Leg("D", "A", x - at.x) + "\n" + Leg("W", "S", y - at.y)).Split('\n'));
        }

        [Fact]
        public void J14_LevelUpAtNpcThenBuyCrit()
        {
            using var play = new Play();
            play.Game("wait 1", "press KeypadMultiply");
            Walk(play, -0.98f, -0.42f);
            var shown = play.Do(Interact("LeftControl").Append("screen").ToArray());
            Assert.Equal(19, Stats.getLvL());
            Assert.Contains("InteractableText: text \"To Increase LvL by 1 for 640 Exp\"", shown);
            Assert.Contains("Canvas/Exp: text \"42\"", shown);
            Walk(play, -0.98f, 0.7f);
            Assert.Contains("text \"To Upgrade Your Crit chance by +0.1% for 10 Gold\"", play.Do("screen"));
            shown = play.Do(Interact().Append("screen").ToArray());
            Assert.Contains("Canvas/Gold: text \"4990\"", shown);
            Assert.Contains("text \"To Upgrade Your Crit chance by +0.1% for 15 Gold\"", shown);
            Assert.Equal(0.1f, Stats.getCrit(), 3);
        }
    }
}
