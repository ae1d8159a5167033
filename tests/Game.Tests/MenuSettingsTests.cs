/*
 * Checks the main menu, settings, credits, quit, achievements, tips and audio on a profile made
 * through the new-profile window. Each test begins with StartMenu; settings tests then stop and
 * start the host to read back what was saved. Audio is checked through the host's screen text,
 * which lists each playing clip with its volume.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuSettingsTests : GameFixture
    {
        /// The main menu with the profile "Ann" made through the new-profile window.
        void StartMenu()
        {
            Start();
            // Half a second lets the menu show after the new profile is created.
            Run("click LauncherButton", "wait 1", "type NameInput Ann", "click NewPlayerPanel/Ok", "wait 0.5");
        }

        [Fact]
        public void SettingsChangeVolumesTogglesAndModeAndOkKeepsThemAfterARestart()
        {
            StartMenu();
            int modeChanges = 0;
            // Counts GameModeChanged events while the settings are changed.
            Player.I.GameModeChanged += () => modeChanges++;

            // Slider values 0.2 and 0.3 give sound 20 and music 30.
            Run("click Settings", "scroll SoundSlider 0.2", "scroll MusicSlider 0.3", "click Hints", "click Fullscreen");
            Assert.Contains("playing music_main_menu at 0.30", Host.Show());
            Run("click MusicMute");
            Assert.Contains("MusicMute  [ButtonSound]\n        Icon  sprite   button kDisabled", Host.Show().Replace("\r", ""));
            Assert.Equal(0, Player.I.MusicVolume);
            Assert.Contains("playing music_main_menu at 0.00", Host.Show());

            // The second mute click and the choice of Easy come before Ok.
            Run("click MusicMute", "click ModeTab", "click Easy", "click SettingsPanel/Ok");

            // Choosing Easy and pressing Ok raise the mode event only once.
            Assert.Equal(1, modeChanges);
            Assert.DoesNotContain("SettingsPanel", Host.Show());
            Host.Stop();

            // Restarting reads the settings back from storage.
            Start();

            Assert.Equal(20, Player.I.SoundVolume);
            // After the second mute click the saved music volume is 100.
            Assert.Equal(100, Player.I.MusicVolume);
            Assert.False(Player.I.TutorialEnabled);
            Assert.False(Player.I.Fullscreen);
            Assert.Equal(Mode.Easy, Player.I.CurrentMode);
        }

        [Fact]
        public void DeclineRestoresSoundMusicFullscreenCursorAndHintsAndSaves()
        {
            StartMenu();
            Run("click Settings", "scroll SoundSlider 0.9", "scroll MusicSlider 0.1", "click Fullscreen", "click SystemCursor", "click Hints",
                "click ModeTab", "click Easy", "click Decline");

            // Decline closes the panel and music plays again at 0.50.
            Assert.DoesNotContain("SettingsPanel", Host.Show());
            Assert.Contains("playing music_main_menu at 0.50", Host.Show());
            Host.Stop();
            Start();
            Assert.Equal(new[] { 50, 50 }, new[] { Player.I.SoundVolume, Player.I.MusicVolume });
            Assert.True(Player.I.Fullscreen);
            Assert.False(Player.I.SystemCursor);
            Assert.True(Player.I.TutorialEnabled);
            // Decline puts back sound, music, fullscreen, cursor and hints, but Easy mode stays.
            Assert.Equal(Mode.Easy, Player.I.CurrentMode);
        }

        [Fact]
        public void TheCreditsTabAndItsOkGoBackToTheSettings()
        {
            StartMenu();
            Run("click Settings", "click CreditsTab");
            Assert.Contains("Made by the game's makers.", Host.Show());
            Assert.DoesNotContain("SoundSlider", Host.Show());

            Run("click CreditsPanel/Ok");

            Assert.DoesNotContain("CreditsPanel", Host.Show());
            Assert.Contains("SoundSlider", Host.Show());
        }

        [Fact]
        public void QuitAsksFirstEscapeClosesAndYesSavesAndQuits()
        {
            StartMenu();
            Run("click Exit");
            Assert.Contains("Title  text \"Quit\"", Host.Show());
            Assert.Contains("text \"Do you really want to quit the game?\"", Host.Show());
            Run("key Escape");
            Assert.DoesNotContain("ConfirmPanel", Host.Show());
            // Escape closes the confirm panel without quitting.
            Assert.False(Host.Quit);

            // Set directly, so the check after the restart shows that Yes saved it.
            Player.I.MusicVolume = 12;
            Run("click Exit", "click Yes");

            Assert.True(Host.Quit);
            Host.Stop();
            Start();
            Assert.Equal(12, Player.I.MusicVolume);
        }

        [Fact]
        public void AchievementsShowEarnedSpritesAndTheDescriptionWhilePressed()
        {
            StartMenu();
            // Marks Scout as earned; other achievements stay unearned.
            Player.I.achievements[(int)AchievementType.Scout] = 1;
            Run("click Trophy");
            Assert.Contains("Scout  [AchievementElement]  sprite 1_treasure\n", Host.Show().Replace("\r", ""));
            // An unearned achievement shows its sprite with the _dis ending.
            Assert.Contains("Spy  [AchievementElement]  sprite 5_treasure_dis", Host.Show());
            Assert.DoesNotContain("Find a hidden object.", Host.Show());

            Run("press AchievementsPanel/Scout");
            Assert.Contains("Title  text \"Scout\"", Host.Show());
            Assert.Contains("Body  text \"Find a hidden object.\"", Host.Show());
            Run("release AchievementsPanel/Scout");
            // The description shows only while the element is pressed.
            Assert.DoesNotContain("Find a hidden object.", Host.Show());

            Run("click AchievementsPanel/Ok");
            Assert.DoesNotContain("AchievementsPanel", Host.Show());
        }

        [Fact]
        public void HoveringAMenuButtonShowsItsTipAndLeavingItHidesIt()
        {
            StartMenu();
            Run("hover Play");
            Assert.Contains("TipPanel\n    Text  text \"Play the story\"", Host.Show().Replace("\r", ""));
            Run("unhover Play");
            Assert.DoesNotContain("TipPanel", Host.Show());
        }

        [Fact]
        public void ButtonsClickAtTheSoundVolumeClampedAndGameMusicPlaysOneOfItsTracks()
        {
            StartMenu();
            Player.I.SoundVolume = 40;
            Run("click Settings", "click ModeTab");
            // Sound 40 plays clicks at 0.40.
            Assert.Contains("playing sound_btn_click at 0.40", Host.Show());

            Player.I.SoundVolume = 250;
            // Sound 250 is clamped to 1.00.
            AudioManager.I.PlaySound(AudioClipId.sound_building);
            Assert.Contains("playing sound_building at 1.00", Host.Show());
            Run("wait 1.1");
            // The sound is gone after 1.1 s.
            Assert.DoesNotContain("sound_building", Host.Show());

            AudioManager.I.PlayGameMusic();
            Run("wait 1");
            // Game music picks one of music_01, music_02 or music_03 at 0.50.
            Assert.Matches("playing music_0[123] at 0.50", Host.Show());
        }

        [Fact]
        public void PausedMusicStaysPausedPastTheEndOfItsTrackUntilResumed()
        {
            StartMenu();
            AudioManager.I.PauseMusic();
            // Sixty-two seconds run past the end of the track while paused.
            Run("wait 62");
            Assert.DoesNotContain("playing music_main_menu", Host.Show());

            AudioManager.I.ResumeMusic();
            Run("wait 1");
            // Resuming plays the menu music again at 0.50.
            Assert.Contains("playing music_main_menu at 0.50", Host.Show());
        }
    }
}
