/*
 * Drives the extras hub through host commands: the music player, saving tracks and concept art
 * into a picked folder, and the strategy guide. Each test first calls OpenExtras. OpenExtras
 * starts the game in the fixture's own data folder, makes the profile on a first start, opens the
 * extras and picks the saved subfolder as the target. The checks read the host's screen dump, the
 * active state of named objects, the files written, PlayerPrefs and the stored profile. Stopping
 * the host and then starting again acts as a restart, so anything checked after it must have been
 * written to disk.
 */
using System.IO;
using System.Linq;
using GnomesGarden.GUI;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ExtrasTests : GameFixture
    {
        /// <summary>
        /// Folder the save buttons write to; OpenExtras creates it and picks it, and the file
        /// assertions list its contents.
        /// </summary>
        string Saved => Path.Combine(DataFolder, "saved");

        /// From the splash to the extras hub, with the profile "Ann" made on the first start.
        void OpenExtras()
        {
            Start();
            Run("click LauncherButton", "wait 1");
            // The name panel is skipped when it is hidden, which lets OpenExtras run a second time
            // after a restart in the same data folder.
            if (Host.Find("NewPlayerPanel").activeSelf) Run("type NameInput Ann", "click Ok");
            Run("wait 1", "click Extras");
            // The folder has to exist before it is picked, and Directory.GetFiles on it in the
            // cancelled-picker test needs it even when nothing was saved.
            Directory.CreateDirectory(Saved);
            Run("folder " + Saved);
        }

        /// <summary>
        /// activeInHierarchy is false when any parent is off, so a button inside a closed window
        /// counts as hidden, unlike with activeSelf.
        /// </summary>
        bool Active(string path) => Host.Find(path).activeInHierarchy;

        [Fact]
        public void TheMusicPlayerPausesTheMenuMusicWhileATrackPlaysAndResumesItOnClose()
        {
            OpenExtras();
            Run("click Music", "click Track2/Play");

            // Row and clip numbers differ: Track2 plays music_01 here, and Track1 plays
            // music_main_menu below.
            Assert.Contains("MusicWindow  [MusicWindow]  playing music_01", Host.Show());
            Assert.True(AudioManager.I.musicPaused);

            Run("click Track1/Play");

            Assert.Contains("MusicWindow  [MusicWindow]  playing music_main_menu", Host.Show());
            // Switching tracks swaps the buttons: the new row shows Pause and the old row gets
            // Play back.
            Assert.True(Active("Track2/Play") && Active("Track1/Pause") && !Active("Track2/Pause"));
            // Even 61 seconds later the menu music has not come back, so it stays off for as long
            // as the window is open.
            Run("wait 61");
            Assert.DoesNotContain("AudioManager  [AudioManager]  playing", Host.Show());

            Run("click MusicWindow/Close");

            Assert.False(AudioManager.I.musicPaused);
            Assert.Contains("AudioManager  [AudioManager]  playing music_main_menu", Host.Show());
            Assert.True(Active("ExtraWindow") && !Active("MusicWindow"));
        }

        [Fact]
        public void SavingATrackCopiesItsFileAndTheRowStaysSavedAfterARestart()
        {
            OpenExtras();
            Run("click Music", "click Track2/Download/Button", "wait 1.1");

            Assert.True(File.Exists(Path.Combine(Saved, "music_01.wav")));
            // A saved track is marked by a PlayerPrefs int keyed by its clip name, and the row
            // reads that mark after the restart.
            Assert.Equal(1, PlayerPrefs.GetInt("music_01"));
            // Stopping the host and opening the extras again is the restart; Track1 still offering
            // its button shows that only the saved row changed.
            Host.Stop();

            OpenExtras();
            Run("click Music");

            Assert.True(Active("Track2/Download/Done") && !Active("Track2/Download/Button") && Active("Track1/Download/Button"));
        }

        [Fact]
        public void ConceptArtPagesWithinItsPicturesAndSavesTheCurrentOneIntoTheProfile()
        {
            OpenExtras();
            Run("click ConceptArt");
            // The first picture has no Prev button.
            Assert.False(Active("Prev"));

            // Three Next clicks land on sprite 2 with Next hidden, so paging stops at the last
            // picture rather than wrapping.
            Run("click Next", "click Next", "click Next");
            Assert.Contains("Picture  sprite 2", Host.Show());
            Assert.False(Active("Next"));

            // Prev returns to picture 1, so the saved file is 1.png, named by the picture's index.
            Run("click Prev", "click ConceptArtWindow/Download/Button", "wait 1.1");

            Assert.Equal(new[] { "1.png" }, Directory.GetFiles(Saved).Select(Path.GetFileName));
            Assert.True(Active("ConceptArtWindow/Download/Done"));
            // The Done mark belongs to the picture and not the window: moving on to picture 2
            // shows the save button again.
            Run("click Next");
            Assert.True(Active("ConceptArtWindow/Download/Button"));
            Host.Stop();

            Start();
            // artDownloaded holds one flag per picture, with 1 only at index 1, read back from the
            // profile after the restart.
            Assert.Equal(new[] { 0, 1, 0 }, PlayerProfile.I.data.ids["Ann"].artDownloaded);
        }

        [Fact]
        public void SavingIntoAFolderThatCannotBeWrittenMarksNothingAndAnotherFolderCanBePicked()
        {
            OpenExtras();
            // The missing folder is never created, so both saves fail: no PlayerPrefs key, no art
            // flags, and the art button stays.
            Run("folder " + Path.Combine(DataFolder, "missing"), "click Music", "click Track1/Download/Button", "wait 1.1");
            Run("click MusicWindow/Close", "click ConceptArt", "click ConceptArtWindow/Download/Button", "wait 1.1");

            Assert.False(PlayerPrefs.HasKey("music_main_menu"));
            // artDownloaded stays null until a first art save succeeds, as in the cancelled-picker
            // test too.
            Assert.Null(PlayerProfile.I.data.ids["Ann"].artDownloaded);
            Assert.True(Active("ConceptArtWindow/Download/Button"));

            // Picking a real folder afterwards makes the same button work, saving the current
            // picture, the first one, as 0.png.
            Run("folder " + Saved, "click ConceptArtWindow/Download/Button", "wait 1.1");

            Assert.Equal(new[] { "0.png" }, Directory.GetFiles(Saved).Select(Path.GetFileName));
            Assert.True(Active("ConceptArtWindow/Download/Done"));
        }

        [Fact]
        public void TheStrategyGuideShowsTheTipsOfTheChosenLevelAndClosesBackToTheExtras()
        {
            OpenExtras();
            Run("click Guide");
            Assert.True(Active("Bonus") && Active("Standard") && Active("Collector"));

            // Choosing a group and then a level fills in that level's task, tips and picture.
            Run("click Standard", "click Level02");

            string screen = Host.Show();
            // Carriage returns are stripped so the line breaks in the expected text match whatever
            // endings the dump uses.
            Assert.Contains("TaskText  text \"Gather food (6)\"", screen.Replace("\r", ""));
            Assert.Contains("TipText  text \"1. Send the humorist to the mill to speed it up.\n2. Pick up the coins while the mill works.\n\"", screen.Replace("\r", ""));
            Assert.Contains("Image  sprite lvl2", screen);

            Run("click StrategyGuide/Panel/Close");

            Assert.True(Active("ExtraWindow") && !Active("StrategyGuide/Panel"));
            // Closing the guide leaves game time at full speed.
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
        }

        [Fact]
        public void ACancelledFolderPickerSavesNothing()
        {
            OpenExtras();
            // A folder command with no path is a cancelled pick: nothing is written and no flag is
            // set.
            Run("folder", "click Music", "click Track1/Download/Button", "wait 1.1");
            Run("click MusicWindow/Close", "click ConceptArt", "click ConceptArtWindow/Download/Button", "wait 1.1");

            Assert.Empty(Directory.GetFiles(Saved));
            Assert.False(PlayerPrefs.HasKey("music_main_menu"));
            Assert.Null(PlayerProfile.I.data.ids["Ann"].artDownloaded);
            Assert.True(Active("ConceptArtWindow/Download/Button"));
        }
    }
}
