/*
 * Covers startup from the splash screen. The tests exercise reading settings.txt under
 * StreamingAssets, refusing an unsupported launch type, opening an address on exit for launch type
 * 3, the optional partner logo on the main menu and the player.dat profile file. Tests that need
 * other settings write files into DataFolder and pass that folder to Start as assets; the rest use
 * the default assets. Host.Frames lets the splash process its settings before assertions.
 * Host.Stop runs shutdown so that exit-time output can then be checked in Output.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameFixture
    {
        [Fact]
        public void SplashReadsSettingsAndMovesOnToTheMainMenu()
        {
            Start();
            // Two frames let the splash read its settings before they are checked.
            Host.Frames(2);
            var settings = ProjectSettings.I;
            // With the default assets, launch type 1 is read and accepted, so the settings are
            // marked initialised.
            Assert.Equal(1, settings.typeOfLaunch);
            Assert.True(settings.isInit);
            Assert.Contains("text \"(c) The game's makers. All rights reserved.\"", Host.Show());

            Run("click LauncherButton", "wait 0.1");

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            // The same ProjectSettings instance survives the scene change; MainMenu does not
            // create a new one.
            Assert.Same(settings, ProjectSettings.I);
            Assert.NotNull(AudioManager.I);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ALaunchTypeTheCodeRefusesShowsTheMessagePanelWhoseExitQuits()
        {
            string assets = Path.Combine(DataFolder, "Assets");
            Directory.CreateDirectory(Path.Combine(assets, "StreamingAssets"));
            // A launch_type of 4 is refused, so initialisation fails and the message panel shows.
            File.WriteAllText(Path.Combine(assets, "StreamingAssets", "settings.txt"), "launch_type = 4\n");
            Start(assets: assets);
            Host.Frames(2);

            Assert.False(ProjectSettings.I.isInit);
            Assert.True(ProjectSettings.I.messagePanel.activeSelf);
            Run("click LauncherButton", "wait 1");
            // The message panel covers the launcher, so the click is blocked and the scene stays
            // on Splash.
            Assert.Contains("cannot click LauncherButton: behind MessagePanel", Output.ToString());
            Assert.Equal("Splash", SceneManager.GetActiveScene().name);

            Run("click ExitButton");

            // Exit quits the host and also hides the panel.
            Assert.True(Host.Quit);
            Assert.False(ProjectSettings.I.messagePanel.activeSelf);
        }

        [Fact]
        public void ALaunchTypeWithItsPlayUrlStartsAndOpensTheAddressOnExit()
        {
            string streaming = Path.Combine(DataFolder, "Assets", "StreamingAssets");
            Directory.CreateDirectory(streaming);
            File.WriteAllText(Path.Combine(streaming, "settings.txt"), "launch_type = 3\n");
            // play.url uses the internet-shortcut format, and its URL= line holds the address
            // opened on exit.
            File.WriteAllText(Path.Combine(streaming, "play.url"), "[InternetShortcut]\nURL=http://play.example/\n");
            Start(assets: Path.Combine(DataFolder, "Assets"));
            Host.Frames(2);

            Assert.True(ProjectSettings.I.isInit);
            // The address is opened only during shutdown, so Stop must come before the Output
            // check.
            Host.Stop();
            Assert.Contains("OpenURL http://play.example/", Output.ToString());
        }

        [Fact]
        public void APartnerBuildWithItsFilesShowsThePartnerLogoThatOpensItsSiteAndOtherwiseHidesIt()
        {
            string assets = Path.Combine(DataFolder, "Assets"), fsdata = Path.Combine(DataFolder, "fsdata");
            // Copies the real localization, logo and tables files into the test assets folder, so
            // the main menu can load while a custom settings.txt is used.
            foreach (string file in new[] { "StreamingAssets/Localization/strings.tsv", "StreamingAssets/Localization/logo.png", "Resources/TablesDatabase.json" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(assets, file)));
                File.Copy(Path.Combine(global::Host.GameHost.AssetsFolder(), file), Path.Combine(assets, file));
            }
            string settings = Path.Combine(assets, "StreamingAssets", "settings.txt");
            // IXVOTRA_build = 1, together with the files in fsdata, makes the menu show MPCButton.
            File.WriteAllText(settings, "launch_type = 1\nIXVOTRA_build = 1\n");
            Directory.CreateDirectory(fsdata);
            File.WriteAllText(Path.Combine(fsdata, "website.url"), "[InternetShortcut]\nURL=http://partner.example/\n");
            // Both logo files are copies of one game image. The later deletion of logo_a.png shows
            // that the button needs both to exist.
            foreach (string logo in new[] { "logo_na.png", "logo_a.png" })
                File.Copy(Path.Combine(global::Host.GameHost.AssetsFolder(), "StreamingAssets", "Art", "0.png"), Path.Combine(fsdata, logo));
            OpenMainMenu(assets);

            // The button passes through its normal, hover and pressed states. It returns to normal
            // after the click opens the address from website.url.
            Assert.Contains("MPCButton  [MPCbutton] kNormal", Host.Show());
            Run("hover MPCButton");
            Assert.Contains("MPCButton  [MPCbutton] kHoverOver", Host.Show());
            Run("press MPCButton");
            Assert.Contains("MPCButton  [MPCbutton] kPressed", Host.Show());
            Run("click MPCButton");
            Assert.Contains("OpenURL http://partner.example/", Output.ToString());
            Assert.Contains("MPCButton  [MPCbutton] kNormal", Host.Show());

            Host.Stop();
            // Without logo_a.png the button is hidden, even with the partner flag set.
            File.Delete(Path.Combine(fsdata, "logo_a.png"));
            OpenMainMenu(assets);
            Assert.False(Host.Find("MPCButton").activeSelf);
            Host.Stop();
            // Restoring the logo but dropping the partner flag also hides the button, so both
            // conditions are needed.
            File.Copy(Path.Combine(fsdata, "logo_na.png"), Path.Combine(fsdata, "logo_a.png"));
            File.WriteAllText(settings, "launch_type = 1\n");
            OpenMainMenu(assets);
            Assert.False(Host.Find("MPCButton").activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// The second and third calls start on the player.dat saved by the first, so Ann is added
        /// only if missing. Save writes the profile out before the launcher click.
        /// </summary>
        void OpenMainMenu(string assets)
        {
            Start(assets: assets);
            if (!Player.I.Ids.Contains("Ann")) Player.I.AddPlayer("Ann");
            Player.I.Save();
            Run("click LauncherButton", "wait 1");
        }

        [Fact]
        public void AProfileIsSavedInPlayerDatAndLoadedOnTheNextStart()
        {
            Start();
            Player.I.AddPlayer("Ann");
            Player.I.SoundVolume = 30;
            Player.I.Save();
            Host.Stop();

            Start();

            Assert.Equal("Ann", PlayerProfile.I.data.selectedId);
            // A newly added profile has currentLevel 11.
            Assert.Equal(11, PlayerProfile.I.data.ids["Ann"].currentLevel);
            // SoundVolume is saved with the profile and read back after the restart.
            Assert.Equal(30, Player.I.SoundVolume);
        }

        [Fact]
        public void PlayerDatWithAForeignTypeIsRefused()
        {
            Start();
            // Writes a BinaryFormatter stream whose root is an ArrayList rather than the profile
            // data. Load must reject it with a SerializationException.
            using (var file = File.Create(Path.Combine(DataFolder, "player.dat")))
                new BinaryFormatter().Serialize(file, new System.Collections.ArrayList { 1 });

            Assert.Throws<SerializationException>(() => PlayerProfile.I.Load());
        }
    }
}
