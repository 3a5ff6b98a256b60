// Game start, moving, the options room and save and load, played in the Game scene.
using UnityEngine;
using Xunit;

namespace JustOneDungeon.Tests
{
    public class GameTests
    {
        [Fact]
        public void GameStartsWithHud()
        {
            using var play = new Play();
            var shown = play.Game("wait 1", "screen");
            Assert.Equal("Game", Engine.SceneName);
            Assert.DoesNotContain("Exception", shown);
            Assert.Contains("Canvas/Health: text \"12/12\"", shown);
            Assert.Contains("Canvas/Gold: text \"0\"", shown);
        }

        [Theory]
        [InlineData("ClassData", "garbage", "Player Class File was Corrupted")]
        [InlineData("NameData", "ab", "Player Name File was Corrupted")]
        public void CorruptedFileQuits(string file, string content, string error)
        {
            using var play = new Play();
            play.Save(file, content);
            var shown = play.Game();
            Assert.Contains(error, shown);
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void WalkingDoorAndLadder()
        {
            using var play = new Play();
            play.Game("wait 1", "hold D", "wait 1", "release D");
            Assert.Equal(0.7f, Player.x, 1);
            play.Do("hold A", "wait 9.57", "release A", "hold S", "wait 4.9", "release S");
            Assert.Equal(-6f, Player.x, 1);
            Assert.InRange(Player.y, -1.6f, -1.5f);
            play.Do("hold W", "wait 7.9", "release W", "hold D", "wait 16.35", "release D");
            Assert.InRange(Player.x, 30f, 30.2f);
            Assert.Equal(1.5f, Player.y, 2);
            play.Do("hold S", "wait 1.35", "release S");
            Assert.Equal(5f, Player.x, 2);
            Assert.InRange(Player.y, 3.8f, 4f);
        }

        private static Vector3 Player => Host.SceneKit.Find("Player").transform.position;

        [Fact]
        public void WallStopsMovement()
        {
            using var play = new Play();
            Assert.Contains("Player: active at (-7.4, 0)", play.Game("wait 1", "hold A", "wait 12", "release A", "show Player"));
            Assert.Contains("Player: active at (-7.4, 5.4)", play.Do("hold W", "wait 9", "release W", "show Player"));
        }

        [Fact]
        public void OptionsRoomVolumeAndScreenMode()
        {
            using var play = new Play();
            Assert.Contains("Player: active at (0, 50)", play.Game("wait 1", "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A", "press Escape", "show Player"));
            var shown = play.Do("hold A", "wait 4.3", "release A", "hold W", "wait 1.5", "release W", "hold E", "wait 1.2", "release E", "show AudioManager", "screen");
            Assert.Contains("MasterVolume: -40", shown);
            Assert.Contains("MasterVolumeUi/Slot5/Filled", shown);
            Assert.True(Screen.fullScreen);
            play.Do("hold D", "wait 6.5", "release D", "hold E", "wait 1.2", "release E");
            Assert.False(Screen.fullScreen);
            Assert.Contains("Player: active at (-2.4, -1.54)", play.Do("press Escape", "show Player"));
        }

        [Fact]
        public void SaveNpcKeepsGoldAndDeleteNpcRemovesSave()
        {
            using var play = new Play();
            play.Game("wait 1", "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A", "press KeypadMultiply", "press Escape", "hold A", "wait 4.3", "release A", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E");
            Assert.NotNull(play.Saved("DataToSave"));
            Assert.Contains("Canvas/Gold: text \"5001\"", play.Game("wait 1", "screen"));
            play.Do("press Escape", "hold D", "wait 4.3", "release D", "hold S", "wait 1.5", "release S", "hold E", "wait 1.2", "release E");
            Assert.Null(play.Saved("DataToSave"));
            Assert.Null(play.Saved("NameData"));
            Assert.True(Engine.QuitRequested);
        }
    }
}
