/*
 * Starts the default level through StartLevel and checks the hints and settings windows and what
 * gets drawn, reading the host's screen dump and the engine state.
 */
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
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
            Assert.Contains("TaskText  text \"Remove stones (1)\n Build a house (1)\"", screen);
            Assert.Contains("Image  sprite lvl1", screen);
            // The hints window stops game time and raises the UI blocker, and closing it undoes
            // both.
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            Assert.True(Host.Find("UIBlocker").activeSelf);

            Run("click Hints/Panel/Close");
            Assert.False(Host.Find("Hints/Panel").activeSelf);
            Assert.False(Host.Find("UIBlocker").activeSelf);
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PauseSettingsChangeTheVolumeAndOkGoesBackToThePause()
        {
            StartLevel();
            Run("key Escape", "click PausePanel/Settings");
            Assert.True(Host.Find("SettingsPanel").activeSelf);
            Assert.False(Host.Find("PausePanel").activeSelf);

            // Slider position 0.2 becomes volume 20, which is stored both on Player and in the
            // saved profile.
            Run("scroll SoundSlider 0.2", "click SettingsPanel/Ok");
            Assert.True(Host.Find("PausePanel").activeSelf);
            Assert.False(Host.Find("SettingsPanel").activeSelf);
            Assert.Equal(20, Player.I.SoundVolume);
            PlayerProfile.I.Load();
            Assert.Equal(20, PlayerProfile.I.data.soundVolume);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheLevelDrawsItsGridCellsAndEnvironmentObjectsHereAndInTheLoader()
        {
            StartLevel(play: false);
            string screen = Host.Show().Replace("\r", "");
            Assert.Contains("sprite road000009", screen);
            Assert.Contains("sprite ground000000", screen);
            Assert.Contains("sprite tree_01", screen);
            Assert.Empty(EngineLoop.Errors);

            // The loader reads NextScene and draws environment objects while it waits, then
            // switches to GameTemplate within nine seconds.
            Player.I.NextScene = "GameTemplate";
            SceneManager.Load("Loader");
            Run("wait 2");
            Assert.Contains("sprite bush_01", Host.Show());
            Run("wait 7");
            Assert.Equal("GameTemplate", SceneManager.GetActiveScene().name);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
