// The online check and version, and a new game (name and class), played through the host's scenes.
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class StartTests
    {
        [Fact]
        public void OnlineStartShowsTheDownloadedVersion()
        {
            using var play = new Play("0");
            var shown = play.Start("wait 6.9", "screen", "wait 0.2", "screen");
            Assert.Equal("v1.03", play.Saved("VersionData"));
            Assert.Contains("scene StartAnimation", shown);
            Assert.Contains("Canvas/VersionText: text \"v1.03\"", shown);
            Assert.Equal("StartScreen", Engine.SceneName);
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("2", false)]
        [InlineData(null, true)]
        public void OfflineStatusShowsCantConnect_AndRetryReturns(string status, bool saveKept)
        {
            using var play = new Play(status ?? "0");
            if (status == null) play.StopServer();
            play.Save("NameData", "Hero");
            play.Save("ClassData", "Boomer12");
            play.Save("DataToSave", "{}");
            var shown = play.Start("wait 3", "screen");
            Assert.Equal("CantConnectScreen", Engine.SceneName);
            Assert.Contains("CantConnectText: text \"Can't connect to the server\"", shown);
            Assert.Equal(saveKept, play.Saved("NameData") != null);
            Assert.Equal(saveKept, play.Saved("DataToSave") != null);
            if (status == null) return;
            play.Serve("CheckStatus.txt", "0");
            play.Do("click RetryButton", "wait 3");
            Assert.Equal("StartAnimation", Engine.SceneName);
        }

        [Fact]
        public void NewGameAsksNameThenClass()
        {
            using var play = new Play();
            play.Start("wait 7.1", "click StartButton", "type NameField Hero", "wait 1.6");
            Assert.Equal("Hero", play.Saved("NameData"));
            Assert.Equal("ChooseAClass", Engine.SceneName);
            var shown = play.Do("wait 1.6", "click TankChar", "wait 1.6", "click Regret", "wait 1.6", "click WarriorChar", "wait 1.6", "click LockIt", "wait 1.6");
            Assert.Equal("Boomer12", play.Saved("ClassData"));
            Assert.Contains("Game", shown);
        }

        [Theory]
        [InlineData("ab")]
        [InlineData("with space")]
        [InlineData("elevenchars")]
        public void BadNameShowsTheErrorAndStays(string name)
        {
            using var play = new Play();
            play.Start("wait 7.1", "click StartButton");
            var shown = play.Do("type NameField " + name, "screen", "wait 2.1");
            Assert.Contains("NameInput/ErrorName", shown);
            Assert.Null(play.Saved("NameData"));
            Assert.Equal("StartScreen", Engine.SceneName);
            Assert.DoesNotContain("NameInput/ErrorName", play.Do("screen"));
        }

        [Fact]
        public void SavedNameAndClassGoStraightToGame()
        {
            using var play = new Play();
            play.Save("NameData", "Hero");
            play.Save("ClassData", "Boomer12");
            var shown = play.Start("wait 7.1", "click StartButton", "wait 1.6");
            Assert.Contains("Game", shown);
            Assert.DoesNotContain("ChooseAClass", shown);
        }
    }
}
