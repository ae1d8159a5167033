/*
 * Covers hidden-object levels, the coin shop in the meta scene, tutorials and achievements by
 * setting up a profile in code and then clicking through the scenes. StartWithTutorial and
 * OpenShop write Ann's level, tutorial flag and coins and save them before loading a scene, so the
 * scene starts from that state. Earned reloads the profile from disk and turns its achievements
 * array into the list of earned types, so trophy checks see only what was stored. Several tests
 * end by asserting that EngineLoop.Errors is empty.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// Hidden-object levels, the meta scene's coin shop, in-level tutorials and achievements, one test per job, then the gates.
    public class HiddenShopTutorialTests : LevelFixture
    {
        /// <summary>
        /// Fill of the level's Progress bar: it is 1 at the start and falls as time runs.
        /// </summary>
        float TimeBar { get { return Host.Find("Progress").GetComponent<tk2dUIProgressBar>().Value; } }

        /// Starts a level with the tutorial (hints) on, up to the start message.
        void StartWithTutorial(int level)
        {
            Start();
            Player.I.AddPlayer("Ann");
            Player.I.CurrentLevel = level;
            Player.I.Save();
            SceneManager.Load("GameTemplate");
            Run("wait 1", "click StartPanel/Ok", "wait 1");
        }

        /// Opens the meta scene for a profile at the level with the coins.
        void OpenShop(int level, int coins, bool tutorial = false)
        {
            Start();
            Player.I.AddPlayer("Ann");
            Player.I.CurrentLevel = level;
            Player.I.TutorialEnabled = tutorial;
            // Coins go straight into the profile data, and the Save below writes them together
            // with the player fields.
            PlayerProfile.I.data.ids["Ann"].coins = coins;
            Player.I.Save();
            SceneManager.Load("MetaScene");
            Run("wait 1");
        }

        /// <summary>
        /// Name of the sprite shown in an item's preview image.
        /// </summary>
        string Preview(string item) { return Host.Find(item + "/Item").GetComponent<UnityEngine.UI.Image>().sprite.name; }

        [Fact]
        public void TheShopTutorialStepsThenAVariantIsPreviewedBoughtForCoinsAndKeptInTheProfile()
        {
            OpenShop(13, 25, tutorial: true);
            Run("click Store", "click Fountain/Activate");
            // While the shop tutorial is on its first step, Activate is refused, as the host's log
            // line shows.
            Assert.Contains("cannot click Fountain/Activate: Activate takes no click", Output.ToString());
            Run("click ShopTutorial/Shop/Ok", "click Variant/Variant");
            Assert.Equal("Fountain_02", Host.Find("Variant/Icon").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Run("click ShopTutorial/Buy/Ok");
            Assert.True(Player.I.TutorialMetaSceneEnabled);
            Assert.False(Exists("ShopTutorial/Buy"));

            Run("click Store", "click Fountain/Activate", "click Fountain_02");
            Assert.Equal("Fountain_02", Preview("Fountain"));
            // The variant costs 10: 25 coins at the start, 15 after the buy.
            Run("click Fountain/Buy", "click Fountain/MessagePanel/Agree", "wait 1");
            string screen = Host.Show();
            Assert.Contains("Coins  text \"15\"", screen);
            Assert.Contains("Progress  text \"33%\"", screen);
            // Reloading the profile shows that the coins and the purchase were written to disk and
            // not only displayed.
            PlayerProfile.I.Load();
            Assert.Equal(15, PlayerProfile.I.data.ids["Ann"].coins);
            Assert.Equal(1, PlayerProfile.I.data.ids["Ann"].purchases["Fountain"]);
            Run("click Fountain/Close");
            // A bought item offers Update in place of Activate.
            Assert.True(Exists("Fountain/Update") && !Exists("Fountain/Activate"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AnItemBelowItsLevelIsClosedAndWithoutEnoughCoinsAVariantOffersNoBuy()
        {
            OpenShop(13, 15);
            Assert.False(Exists("ShopTutorial/Shop"));
            Run("click Store");
            // At level 13 Statue has no Activate, so it stays closed.
            Assert.False(Exists("Statue/Activate"));
            Run("click Bench/Activate", "click Bench_03");
            Assert.Equal("Bench_03", Preview("Bench"));
            // Bench_03 can be previewed, but with 15 coins no Buy appears and nothing is recorded.
            Assert.False(Exists("Bench/Buy"));
            Assert.False(PlayerProfile.I.data.ids["Ann"].purchases.ContainsKey("Bench"));
        }

        [Fact]
        public void ClearingBoostsAndThreeStarLevelsEarnTrophiesThatTheMainMenuListShowsEarned()
        {
            Start();
            Player.I.AddPlayer("Ann");
            Player.I.CurrentLevel = 31;
            Player.I.TutorialEnabled = false;
            for (int i = 10; i < 31; i++) Player.I.levelStars[i] = 3;
            Player.I.Save();
            SceneManager.Load("GameTemplate");
            Run("wait 1", "click StartPanel/Ok", "wait 1", "click StartMessage/Ok");
            Run("click Food_2", "wait 3", "click Wood_3", "wait 3", "click Stone01_4", "wait 5");
            // Clearing the three resource piles alone earns Cleaner.
            Assert.Equal(new[] { AchievementType.Cleaner }, Earned());
            Run("wait 50", "click BoostFreezeTime/Button", "click BoostMovementSpeed/Button", "click BoostWorkSpeed/Button", "click BuildingPlace_5", "wait 12");
            // Earned lists trophies in enum order, not the order in which they were won.
            Assert.Equal(new[] { AchievementType.Cleaner, AchievementType.JetThrust, AchievementType.Overtime, AchievementType.RedSheep,
                AchievementType.Expert01, AchievementType.Expert02 }, Earned());

            SceneManager.Load("MainMenu");
            Run("wait 1", "click Trophy", "wait 1");
            string screen = Host.Show();
            // The newline after the sprite name rules out a longer name, so the earned Cleaner
            // shows its plain sprite and Expert03 its _dis one.
            Assert.Contains("Cleaner  [AchievementElement]  sprite Cleaner\n", screen);
            Assert.Contains("Expert03  [AchievementElement]  sprite Expert03_dis", screen);
        }

        [Fact]
        public void TheTrophyForAllLevelsAtThreeStarsComesWithTheLastLevelNotBefore()
        {
            StartLevel(59);
            for (int i = 10; i < 58; i++) Player.I.levelStars[i] = 3;
            PlayLevel11();
            // With stars stored for indices 10 to 57, playing level 59 does not yet give Expert03;
            // it comes only after level 60 is played.
            Assert.DoesNotContain(AchievementType.Expert03, Earned());

            Player.I.CurrentLevel = 60;
            SceneManager.Load("GameTemplate");
            Run("wait 1", "click StartPanel/Ok", "wait 1", "click StartMessage/Ok");
            PlayLevel11();
            Assert.Contains(AchievementType.Expert03, Earned());
        }

        static AchievementType[] Earned()
        {
            PlayerProfile.I.Load();
            var got = PlayerProfile.I.data.ids["Ann"].achievements;
            // Index i of the achievements array is the AchievementType with value i, and any count
            // above zero counts as earned.
            return Enumerable.Range(0, got.Length).Where(i => got[i] > 0).Select(i => (AchievementType)i).ToArray();
        }

        [Fact]
        public void TheHiddenObjectTutorialTakesTheFirstClickThenTheToggleTurnsItOffAndBackOnWithARestart()
        {
            StartWithTutorial(1);
            // The Find hint waits until the start message is dismissed.
            Assert.False(Exists("Tutorial18(Clone)/Find"));
            Run("click StartMessage/Ok", "wait 1");
            Assert.True(Exists("Tutorial18(Clone)/Find") && Exists("UIBlocker"));
            // Turning the tutorial off by the toggle and confirming removes the hint and the UI
            // blocker at once.
            Run("click TutorialButton", "wait 1", "click ConfirmPanel/Yes", "wait 1");
            Assert.False(Player.I.TutorialEnabled || Exists("Tutorial18(Clone)") || Exists("UIBlocker"));

            // Turning it back on restarts the level, so the start panel and start message come
            // again before the hint.
            Run("click TutorialButton", "wait 1", "click ConfirmPanel/Yes", "wait 2", "click StartPanel/Ok", "wait 1", "click StartMessage/Ok", "wait 1");
            Assert.True(Exists("Tutorial18(Clone)/Find") && Exists("UIBlocker"));
            Run("click Find/HiddenButton", "wait 3");
            Assert.True(Exists("Tutorial18(Clone)/Time") && Exists("HiddenObject_4"));
            // While the Time hint is up, the time bar stays full and no hidden object has been
            // counted.
            Assert.Equal(1f, TimeBar);
            Assert.Equal(0, Player.I.hiddenObjectsCounter);
            Run("click Time/Ok", "wait 1", "click HiddenObject_4", "wait 2");
            Assert.False(Exists("HiddenObject_4") || Exists("UIBlocker"));
            Assert.Equal(1, Player.I.hiddenObjectsCounter);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ClickingAHiddenObjectGivesTimeBackCountsItAndEarnsTheCounterTrophies()
        {
            StartLevel(1);
            // Starting the counter at 9 makes this find the tenth, so the saved counter reads 10.
            Player.I.hiddenObjectsCounter = 9;
            Run("click Food_2", "wait 4", "click BuildingPlace_6", "wait 16");
            Assert.True(TimeBar < 0.8f);
            Run("click HiddenObject_4", "wait 0.5");
            // A find refills the time bar to nearly full.
            Assert.InRange(TimeBar, 0.99f, 1f);
            Assert.True(Host.Find("HiddenObject_4/Found").activeSelf);
            Assert.Contains("Trophy  [AchievementElement]  sprite 1_treasure", Host.Show());
            // A second click on the found object removes it.
            Run("click HiddenObject_4", "wait 1.5");
            Assert.False(Exists("HiddenObject_4"));
            PlayerProfile.I.Load();
            Assert.Equal(10, PlayerProfile.I.data.ids["Ann"].hiddenObjectsCounter);
            Assert.Equal(new[] { AchievementType.Builder, AchievementType.Scout, AchievementType.Spy, AchievementType.Agent107 }, Earned());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AHiddenObjectFoundAfterAStarWasLostGivesTheStarBack()
        {
            StartLevel(1);
            Run("wait 42");
            // After 42 seconds the first star is lost; the find brings back both its icon and the
            // count.
            Assert.False(Exists("TimerPanel/Star1"));
            Assert.Equal(2, Player.I.currStarsAmount);
            Run("click HiddenObject_4", "wait 0.5");
            Assert.True(Exists("TimerPanel/Star1"));
            Assert.Equal(3, Player.I.currStarsAmount);
        }
    }
}
