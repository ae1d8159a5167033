using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The level's hints and settings windows, the no-well refusal, and what the level draws (grid, environment, loader).
    public class LevelDrawTests : LevelFixture
    {
        [Fact]
        public void TheHintsButtonShowsTheTipsOfThisLevelWithGameTimeStoppedUntilClose()
        {
            StartLevel();
            Run("click HintsButton");
            string screen = Host.Show().Replace("\r", "");
            Assert.Contains("TaskText  text \"Build a house (1)\n Gather wood (2)\"", screen);
            Assert.Contains("Image  sprite lvl1", screen);
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            Assert.True(Host.Find("UIBlocker").activeSelf);

            Run("click Hints/Panel/Close");
            Assert.False(Host.Find("Hints/Panel").activeSelf);
            Assert.False(Host.Find("UIBlocker").activeSelf);
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
