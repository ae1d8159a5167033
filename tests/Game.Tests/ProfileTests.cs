/*
 * Drives the profile screens end to end through the GameFixture host. Each test starts the game,
 * seeds profiles through Player.I and clicks past the splash with scripted Run commands. It then
 * checks panel visibility, the rendered text from Host.Show and the state of Player.I. Persistence
 * is checked by stopping the host, starting it again and reading PlayerProfile.I.data, which shows
 * that changes reach storage and are loaded back.
 */
using System.IO;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProfileTests : GameFixture
    {
        /// <summary>
        /// Profiles are added after Start and before the launcher click, so the main menu already
        /// sees them when it opens. With no names given, the first-start path applies and the
        /// new-profile panel opens on its own.
        /// </summary>
        void StartAtMainMenu(params string[] profiles)
        {
            Start();
            foreach (string name in profiles) Player.I.AddPlayer(name);
            // The one-second wait gives the scene switch time to finish before a test reads the
            // screen.
            Run("click LauncherButton", "wait 1");
        }

        [Fact]
        public void TheMainMenuFadesInWithMusicAndGreetsTheProfile()
        {
            StartAtMainMenu("Ann");
            string screen = Host.Show();

            Assert.Contains("text \"Hello, Ann\"", screen);
            Assert.Contains("playing music_main_menu", screen);
            Assert.False(Host.Find("Shadow").activeSelf);
            Assert.True(Host.Find("Trophy").activeSelf);
            Assert.True(Host.Find("Exit").activeSelf);
            Assert.False(Host.Find("NewPlayerPanel").activeSelf);
        }

        [Fact]
        public void OnFirstStartTheNewProfilePanelOpensAndOkCreatesTheProfile()
        {
            StartAtMainMenu();
            Assert.True(Host.Find("NewPlayerPanel").activeSelf);
            // With no profile yet, Cancel is disabled, so the panel cannot be closed without
            // creating one.
            Assert.Contains("Cancel  button kDisabled", Host.Show());

            // The name is typed with spaces around it, yet the selected id is plain Ann, so
            // surrounding whitespace is trimmed.
            Run("type NameInput  Ann ", "click NewPlayerPanel/Ok");

            Assert.False(Host.Find("NewPlayerPanel").activeSelf);
            Assert.Equal("Ann", Player.I.SelectedId);
            Assert.Contains("text \"Hello, Ann\"", Host.Show());
            // Stopping and restarting shows that the new profile and its selection were written
            // out, not only held in memory.
            Host.Stop();
            Start();
            Assert.Equal("Ann", PlayerProfile.I.data.selectedId);
        }

        [Fact]
        public void AnEmptyOrExistingNameIsRefusedWithAMessageThatLeadsBack()
        {
            StartAtMainMenu("Ann");
            // A name made only of spaces counts as empty once trimmed, so the empty-name message
            // appears.
            Run("click Profiles", "click PlayersPanel/New", "type NameInput   ", "click NewPlayerPanel/Ok");
            Assert.Contains("text \"Please enter a name.\"", Host.Show());

            // Ann already exists from StartAtMainMenu, so the duplicate message appears instead of
            // a second profile being created.
            Run("click MessagePanel/Ok", "type NameInput Ann", "click NewPlayerPanel/Ok");
            Assert.True(Host.Find("MessagePanel").activeSelf);
            Assert.Contains("text \"A player with this name already exists.\"", Host.Show());

            Run("click MessagePanel/Ok");
            Assert.True(Host.Find("NewPlayerPanel").activeSelf);
            // Neither refused name added a profile, so only the seeded Ann remains.
            Assert.Single(Player.I.Ids);
        }

        [Fact]
        public void SelectAndDeleteProfilesFromTheList()
        {
            StartAtMainMenu("Ann", "Bob", "Cid");
            // Player1 is the slot holding Ann, the first profile added, and its Border marks the
            // selection.
            Run("click Profiles", "click Player1");
            Assert.Equal("Ann", Player.I.SelectedId);
            Assert.True(Host.Find("Player1/Border").activeSelf);
            Assert.False(Host.Find("Player3/Border").activeSelf);

            // No cancels the confirmation and returns to the list with all three profiles kept.
            Run("click Delete", "click No");
            Assert.True(Host.Find("PlayersPanel").activeSelf);
            Assert.Equal(3, Player.I.Ids.Count);

            Run("click Delete");
            Assert.Contains("text \"Do you really want to delete the player Ann?\"", Host.Show());
            // The first Yes removes Ann and the second removes Cid, leaving only Bob.
            Run("click Yes", "click Delete", "click Yes");
            Assert.Equal(new[] { "Bob" }, Player.I.Ids);
            // With one profile left, Delete is disabled, so the last profile cannot be removed.
            Assert.Contains("Delete  button kDisabled", Host.Show());

            Run("click PlayersPanel/Ok");
            Assert.False(Host.Find("PlayersPanel").activeSelf);
            Host.Stop();
            Start();
            Assert.Equal(new[] { "Bob" }, PlayerProfile.I.data.ids.Keys);
        }

        [Fact]
        public void NoNewProfileBeyondSix()
        {
            // Six profiles is the cap: New is disabled and the click leaves the list panel open.
            StartAtMainMenu("A", "B", "C", "D", "E", "F");
            Run("click Profiles", "click PlayersPanel/New");

            Assert.True(Host.Find("PlayersPanel").activeSelf);
            Assert.False(Host.Find("NewPlayerPanel").activeSelf);
            Assert.Contains("New  button kDisabled", Host.Show());
        }
    }
}
