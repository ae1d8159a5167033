/*
 * Checks the menu, map, comics and loader scenes with a saved test profile. Open starts the
 * program, makes sure the profile exists, runs an optional setup step, saves and then loads the
 * scene, so every scene reads the prepared values. Several tests stop and start the host again to
 * prove that values reached storage. Scene changes are checked through the active scene name and
 * Player.I.NextScene, which the Loader scene reads.
 */
using System;
using System.IO;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MapTests : GameFixture
    {
        /// Starts the game with a saved profile "Ann" (prepared first) and opens the scene.
        void Open(string scene, Action prepare = null, string assets = null)
        {
            // Two frames let the program finish starting before the profile is read.
            Start(assets: assets);
            Host.Frames(2);
            // The profile may already be saved from an earlier Open in the same test, so it is
            // added only when missing.
            if (!Player.I.Ids.Contains("Ann")) Player.I.AddPlayer("Ann");
            // The setup runs after the profile exists and before Save, so its values are stored
            // and seen by the scene.
            prepare?.Invoke();
            Player.I.Save();
            SceneManager.LoadScene(scene);
            Run("wait 1");
        }

        /// <summary>
        /// Name of the scene now active.
        /// </summary>
        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Whether the object and all its parents are active.
        /// </summary>
        bool Active(string path) { return Host.Find(path).activeInHierarchy; }

        string Text(string path) { return Host.Find(path).GetComponent<tk2dTextMesh>().text; }

        [Fact]
        public void PlayOnANewProfileShowsComics01ThroughTheLoader()
        {
            Open("MainMenu");
            Run("click Play", "wait 1.5");

            Assert.Equal("Loader", Scene);
            Assert.Equal("Comics01", Player.I.NextScene);
            // The loader is part way through, so its bar is between 0.2 and 0.9.
            float bar = Host.Find("ProgressBar").GetComponent<tk2dUIProgressBar>().Value;
            Assert.InRange(bar, 0.2f, 0.9f);
            Host.Stop();
            // Restarting reloads the profile from storage, showing that the first comic was marked
            // as shown.
            Start();
            Assert.Equal(1, Player.I.comicsShowed[0]);

            Run("click LauncherButton", "wait 1", "click Play", "wait 5");
            Assert.Equal("MetaMap", Scene);
        }

        [Fact]
        public void Comics01StepsThroughItsPanelsAndGoesOnToTheMap()
        {
            // The first comic is marked as shown beforehand.
            Open("Comics01", () => Player.I.comicsShowed[0] = 1);
            Assert.Contains("playing music_comics", Host.Show());

            Run("click Next");
            // Next closes the first panel's animation and opens the second.
            Assert.False(Host.Find("Panel1").GetComponent<Animator>().GetBool("IsOpened"));
            Assert.True(Host.Find("Panel2").GetComponent<Animator>().GetBool("IsOpened"));

            Run("click Next", "click Next");
            Assert.Equal("Loader", Scene);
            Assert.Equal("MetaMap", Player.I.NextScene);
            Run("wait 4");
            Assert.Equal("MetaMap", Scene);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheMapShowsLockedAvailableAndCurrentLevelsAndAClickSelects()
        {
            // CurrentLevel is set to 13 first and then back to 12, so 13 is open while 12 is
            // selected.
            Open("MetaMap", () => { Player.I.CurrentLevel = 13; Player.I.CurrentLevel = 12; Player.I.levelStars[11] = 2; });
            string screen = Host.Show();

            Assert.Contains("Level11  [MapLevelButton]  sprite mainmap_marker_blue", screen);
            Assert.Contains("Level12  [MapLevelButton]  sprite mainmap_marker_grey", screen);
            Assert.Equal("12", Text("Level12/Flag/Number"));
            Assert.True(Active("Level12/Stars/Star2"));
            Assert.False(Active("Level12/Stars/Star3"));
            Assert.Contains("Level13  [MapLevelButton]  sprite mainmap_marker_blue", screen);
            Assert.Contains("Level14  [MapLevelButton]  sprite mainmap_marker_grey", screen);
            Assert.False(Active("Level14/Flag"));
            // Only level index 11 has stars, 2 of them, so the total reads 2 out of 180.
            Assert.Contains("Stars  text \"2 / 180\"", screen);

            Run("click Level14");
            // Clicking the locked level 14 leaves the selection at 12.
            Assert.Equal(12, Player.I.CurrentLevel);
            Run("click Level13");
            Assert.Equal(13, Player.I.CurrentLevel);
            Assert.True(Active("Level13/Flag"));
            Assert.False(Active("Level12/Flag"));
            // The select effect moves onto the chosen level.
            Assert.Equal(Host.Find("Level13").transform.position, Host.Find("SelectEffect").transform.position);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PlayOnTheMapAsksTheLoaderForTheLevel()
        {
            Open("MetaMap", () => Player.I.CurrentLevel = 12);
            // The selected level is handed to the loader for the GameTemplate scene.
            Run("click Level11", "click Play", "wait 1.5");

            Assert.Equal("Loader", Scene);
            Assert.Equal("GameTemplate", Player.I.NextScene);
            Assert.Equal(11, Player.I.CurrentLevel);
        }

        [Fact]
        public void SettingsAchievementsMetaSceneAndMainMenuWorkFromTheMap()
        {
            Open("MetaMap");
            Run("click Settings");
            Assert.True(Active("SettingsPanel"));
            Run("click SettingsPanel/Ok", "click Trophy");
            Assert.False(Active("SettingsPanel"));
            Assert.True(Active("AchievementsPanel"));
            Run("click AchievementsPanel/Ok");
            Assert.False(Active("AchievementsPanel"));

            Run("click MetaScene", "wait 5");
            Assert.Equal("MetaScene", Scene);
            Run("click MainMenu", "wait 1");
            Assert.Equal("Loader", Scene);
            Assert.Equal("MainMenu", Player.I.NextScene);
        }

        [Fact]
        public void HiddenLevelsAppearFromTheirLevelAndOpenTheirPanelUntilEnoughStars()
        {
            // Levels at index 10 and 11 have three stars each, 6 in all, short of the 9 needed.
            Open("MetaMap", () => { Player.I.CurrentLevel = 14; Player.I.levelStars[10] = 3; Player.I.levelStars[11] = 3; });

            Assert.True(Active("Hidden1/Lock"));
            Assert.False(Active("Hidden1/Level1"));
            Assert.True(Active("Hidden2/Lock"));
            Assert.False(Active("Hidden3"));

            Run("click Hidden1/Lock");
            Assert.True(Active("LevelInfoPanel"));
            Assert.True(Active("UIBlocker"));
            Assert.Equal("6/9", Text("LevelInfoPanel/Body/Counter/Stars"));
            // The panel names the hidden level it guards.
            Assert.Equal("1", Text("LevelInfoPanel/Body/Level"));
            Run("click LevelInfoPanel/Close");
            Assert.False(Active("LevelInfoPanel"));
            // Closing the panel also removes the blocker.
            Assert.False(Active("UIBlocker"));
        }

        [Fact]
        public void WorldInfoShowsTheLevelsDoneAndStarsOfItsWorld()
        {
            // World 1 stars are 3 + 0 = 3 of 30; the 2 stars at index 20 fall outside world 1 but
            // count in the total of 5 out of 180.
            Open("MetaMap", () => { Player.I.CurrentLevel = 14; Player.I.levelStars[10] = 3; Player.I.levelStars[11] = 0; Player.I.levelStars[20] = 2; });
            Run("click World1/Info");

            Assert.True(Active("WorldInfoPanel"));
            Assert.Equal("2/10", Text("WorldInfoPanel/Counter/Levels"));
            Assert.Equal("3/30", Text("WorldInfoPanel/Counter/Stars"));
            Assert.Equal("World 1", Text("WorldInfoPanel/Title"));
            Assert.Equal("5 / 180", Text("StarsView/Stars"));
        }

        [Fact]
        public void TheRatePromptShowsFromLevel6AndEstimateOpensTheStore()
        {
            // With CurrentLevel at 16 the rate prompt shows; at 15 it stays hidden.
            Open("MetaMap", () => Player.I.CurrentLevel = 16);
            Assert.True(Active("RatePanel"));

            Run("click Estimate");
            Assert.False(Active("RatePanel"));
            // RateUs is 1 after Estimate.
            Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
            // Opening the store is seen as an OpenURL line in the host output.
            Assert.Contains("OpenURL https://play.google.com/store/apps/", Output.ToString());
        }

        [Fact]
        public void BuyRestoreAndTheUnlockPanelUnlockNothing()
        {
            Open("MetaMap");
            Assert.False(Active("MetaMapManager/Buy"));
            Assert.False(Active("MetaMapManager/Restore"));
            // The unlocked levels are copied before the purchase attempts, so they can be compared
            // afterwards.
            int[] unlocked = Player.I.levelUnlock.ToArray();

            MetaMapManager.I.windowManager.ShowWnd("UnlockLevelsPanel");
            Run("click UnlockLevelsPanel/Buy", "wait 0.1");
            // Buy only disables its own button.
            Assert.Contains("Buy  button kDisabled", Host.Show());
            Assert.False(Active("UnlockLevelsPanel/LoadingShadow"));
            Run("click UnlockLevelsPanel/Video");
            Assert.True(Active("NoAdvertisement"));
            Assert.False(Active("UnlockLevels"));
            Assert.Contains("Video  button kDisabled", Host.Show());
            Run("click UnlockLevelsPanel/Close");
            Assert.False(Active("UnlockLevelsPanel"));

            MetaMapManager.I.ShowVideo();
            Run("wait 2");
            Assert.Contains("Rewarded video is not ready", Output.ToString());
            Assert.Equal("MetaMap", Scene);
            // No path unlocked a level or marked the game as bought.
            Assert.Equal(unlocked, Player.I.levelUnlock);
            Assert.False(Player.I.isGameBought);
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void TheExtraMapOpensOnlyFromLevel51WithComics10TheFirstTime()
        {
            // The first comic is marked as shown so the map opens directly at level 50.
            Open("MetaMap", () => { Player.I.comicsShowed[0] = 1; Player.I.CurrentLevel = 50; });
            Run("click Later", "hover ExtraLevels");
            Assert.True(Active("MessagePanel"));
            Assert.Contains("TipPanel\n    Text  text \"The extra levels\"", Host.Show().Replace("\r", ""));
            // At level 50 the extra map stays closed and an info panel opens instead.
            Run("click ExtraLevels", "wait 1");
            Assert.Equal("MetaMap", Scene);
            Assert.True(Active("InfoPanel"));
            Run("click InfoPanel/Close");

            // Opening level 51 lets the button send the profile on to Comics10.
            Player.I.MaxAvailableLevel = 51;
            Run("click ExtraLevels", "wait 1");
            Assert.Equal("Comics10", Player.I.NextScene);
            // Comics10 is stored as shown at index 9.
            Assert.Equal(1, Player.I.comicsShowed[9]);
            Run("wait 4", "click Next", "click Next", "click Next");
            Assert.Equal("MetaMapExtra", Player.I.NextScene);
            Run("wait 4");
            Assert.Equal("MetaMapExtra", Scene);
            // The extra map selects level 51.
            Assert.Equal(51, Player.I.CurrentLevel);
            Assert.Contains("Level51  [MapLevelButton]  sprite mainmap_marker_grey", Host.Show());
        }

        [Fact]
        public void TheMenuSendsAProfileAtLevel51ToTheExtraMap()
        {
            Open("MainMenu", () => { Player.I.comicsShowed[0] = 1; Player.I.CurrentLevel = 51; });
            Run("click Play", "wait 1");
            Assert.Equal("MetaMapExtra", Player.I.NextScene);
        }

        [Fact]
        public void TheCheatKeyWorksOnlyWhenSettingsEnableIt()
        {
            Open("MetaMap");
            Run("key O");
            // Without settings that enable cheats the key leaves the highest level at 11.
            Assert.Equal(11, Player.I.MaxAvailableLevel);
            Host.Stop();

            string assets = Path.Combine(DataFolder, "Assets");
            string streaming = Path.Combine(assets, "StreamingAssets");
            Directory.CreateDirectory(Path.Combine(streaming, "Localization"));
            // The edited data folder has only the strings file and a settings file that sets
            // cheats = 1.
            File.Copy(Path.Combine(global::Host.GameHost.AssetsFolder(), "StreamingAssets", "Localization", "strings.tsv"), Path.Combine(streaming, "Localization", "strings.tsv"));
            File.WriteAllText(Path.Combine(streaming, "settings.txt"), "launch_type = 1\ncheats = 1\n");
            Open("MetaMap", assets: assets);
            Run("key O");
            // With cheats the key opens up to level 60 and gives three stars.
            Assert.Equal(60, Player.I.MaxAvailableLevel);
            Assert.Equal(3, Player.I.levelStars[0]);
            Assert.Contains("Level50  [MapLevelButton]  sprite mainmap_marker_blue", Host.Show());
        }

        [Fact]
        public void AHiddenLevelOpensOnlyAboveItsStars()
        {
            // Levels at index 10 to 12 have three stars each, 9 in all.
            Open("MetaMap", () => { Player.I.CurrentLevel = 14; for (int i = 10; i < 13; i++) Player.I.levelStars[i] = 3; });
            Assert.False(Active("Hidden1/Lock"));
            Assert.True(Active("Hidden1/Level1"));

            Run("click Hidden1/Level1");
            Assert.True(Active("LevelInfoPanel"));
            // At 9 of 9 stars the click still opens the info panel.
            Assert.Equal("9/9", Text("LevelInfoPanel/Body/Counter/Stars"));
            Run("click LevelInfoPanel/Close");

            // With a star at index 13 the hidden level opens and a click selects it as level 1.
            Player.I.levelStars[13] = 1;
            Run("click Hidden1/Level1");
            Assert.False(Active("LevelInfoPanel"));
            Assert.Equal(1, Player.I.CurrentLevel);
            Assert.True(Active("Hidden1/Level1/Flag"));
        }

        [Fact]
        public void ComicsStripScrollsItsPagesThenSendsTheNextLevelToTheLoader()
        {
            Open("Comics03_additional", () => Player.I.CurrentLevel = 21);
            Run("click Next", "wait 1", "click Next", "wait 1");
            // After two Next clicks the pages strip sits at x -2048.
            Assert.Equal(-2048f, Host.Find("Pages").transform.localPosition.x);

            Run("click Next", "wait 1");
            Assert.Equal("Loader", Scene);
            // The third click passes the next level to the loader.
            Assert.Equal("GameTemplate", Player.I.NextScene);
        }

        [Fact]
        public void TheRatePromptStaysHiddenBelowLevel6AndAfterNever()
        {
            Open("MetaMap", () => Player.I.CurrentLevel = 15);
            Assert.False(Active("RatePanel"));

            Player.I.CurrentLevel = 16;
            // Reloading at level 16 shows the prompt again so Never can be pressed.
            SceneManager.LoadScene("MetaMap");
            Run("wait 0.1", "click Never");
            // RateUs is 2 after Never, and the prompt stays hidden on the next load.
            Assert.Equal(2, PlayerPrefs.GetInt("RateUs"));
            SceneManager.LoadScene("MetaMap");
            Run("wait 0.1");
            Assert.False(Active("RatePanel"));
        }
    }
}
