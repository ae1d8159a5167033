/*
 * Plays shipped levels through the GameTemplate scene by sending the host text commands such as
 * click, hover, wait and drag, then checks resources, tasks, objects, audio and what the screen
 * shows. LevelFixture holds the shared steps. StartLevel must run first in each test because it
 * starts the program and saves a profile before the level scene loads. AssetsWith optionally
 * builds an edited copy of the game data, which is passed into StartLevel. The tests then read
 * singletons such as Player.I, TaskManager.I and ObjectsManager.I, which the running game updates
 * between commands.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// Starts a shipped level through the host-built GameTemplate scene and plays it with the host's commands.
    public abstract class LevelFixture : GameFixture
    {
        /// Starts the program, makes a profile at the level with the tutorial off, loads the level and starts its time.
        protected void StartLevel(int level = 11, bool play = true, string assets = null)
        {
            // Starting the program comes first, because Player.I is used right after it.
            Start(assets: assets);
            Player.I.AddPlayer("Ann");
            // The profile is set and saved before the scene loads, so the scene is built for this
            // level with the tutorial off.
            Player.I.CurrentLevel = level;
            Player.I.TutorialEnabled = false;
            Player.I.Save();
            SceneManager.Load("GameTemplate");
            // One second lets the scene start before any panel is clicked.
            Run("wait 1");
            // With play false the StartPanel stays open and game time stays at 0, as the first
            // test checks.
            if (play) Run("click StartPanel/Ok", "wait 1", "click StartMessage/Ok");
        }

        /// A copy of the game's assets in the test's folder with texts replaced in data files (paths under StreamingAssets).
        protected string AssetsWith(params (string file, string from, string to)[] changes)
        {
            // DataFolder is the test's own folder, so the copy and its edits affect only this
            // test.
            string source = global::Host.GameHost.AssetsFolder(), assets = Path.Combine(DataFolder, "Assets");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(assets, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                // File.Copy is called without overwrite, so it throws if the copy already exists;
                // call AssetsWith at most once per test.
                File.Copy(file, to);
            }
            foreach (var change in changes)
            {
                string path = Path.Combine(assets, "StreamingAssets", change.file), text = File.ReadAllText(path);
                // A change whose text is not in the file fails the test here, instead of the level
                // running unedited.
                Assert.Contains(change.from, text);
                // Replace changes every occurrence of the text, not only the first one.
                File.WriteAllText(path, text.Replace(change.from, change.to));
            }
            return assets;
        }

        /// <summary>
        /// Shortcut to the resources of the current profile.
        /// </summary>
        protected ResourcesAmount Have { get { return Player.I.ResourcesHave; } }

        /// <summary>
        /// Host.Find throws KeyNotFoundException for an unknown name, and that counts as absent
        /// here; an object under an inactive parent also counts as absent because activeInHierarchy
        /// is used.
        /// </summary>
        protected bool Exists(string name)
        {
            try { return Host.Find(name).activeInHierarchy; }
            catch (System.Collections.Generic.KeyNotFoundException) { return false; }
        }

        /// Plays level 11 to its end: food, wood, the stone, the house.
        protected void PlayLevel11(float waitBeforeBuilding = 0)
        {
            // The waits give each job time to finish before the next click; the extra wait is
            // added before building, and with the default of 0 it adds no time.
            Run("click Food_2", "wait 3", "click Wood_3", "wait 3", "click Stone01_4", "wait 5",
                "wait " + waitBeforeBuilding, "click BuildingPlace_5", "wait 12");
        }
    }

    /// Level play, one test per job.
    public class LevelTests : LevelFixture
    {
        [Fact]
        public void StartPanelListsTheTasksAndOkStartsGameTimeAndTheTimer()
        {
            // The level is loaded without pressing Ok, so the checks below see the StartPanel and
            // a stopped game clock.
            StartLevel(play: false);
            string screen = Host.Show();
            Assert.Contains("text \"Remove stones (1)\"", screen);
            Assert.Contains("text \"Build a house (1)\"", screen);
            // Game time is frozen at scale 0 until the StartMessage is closed.
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            Assert.Equal(1, Have.worker);
            Assert.Equal(1, Have.food);

            Run("click StartPanel/Ok", "wait 1");
            Assert.True(Host.Find("StartMessage").activeSelf);
            // Nine seconds pass after the start so the level timer has moved.
            Run("click StartMessage/Ok", "wait 9");

            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            // The progress bar is read after those seconds; the range allows for frame steps.
            Assert.InRange(Host.Find("Progress").GetComponent<tk2dUIProgressBar>().Value, 0.94f, 0.96f);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void EveryLevelTheMapsOfferLoadsWithTasksAndObjectsAndItsPanelsShowNoRawKey()
        {
            // A text key shown as it is ("start_txt_level21") or a task without a name ("(1)").
            var rawKey = new Regex(@"[a-z0-9]_[a-z]|^\s*\(", RegexOptions.Multiline);
            // Level 1 is loaded by StartLevel; the loop reloads GameTemplate only for levels above
            // 1.
            StartLevel(1, play: false);
            for (int level = 1; level <= Player.MAX_LEVEL; level++)
            {
                if (level > 1)
                {
                    Player.I.CurrentLevel = level;
                    SceneManager.Load("GameTemplate");
                    Run("wait 1");
                }
                // The StartPanel texts are read before Ok closes the panel; the tasks panel is
                // read after the level starts.
                string start = Texts("StartPanel");
                Run("click StartPanel/Ok", "wait 1", "click StartMessage/Ok", "wait 1");
                string tasks = Texts("TasksPanel");

                // Multiline makes ^ match at every line start, so each text mesh joined by a
                // newline is checked on its own.
                Assert.DoesNotMatch(rawKey, start + "\n" + tasks);
                // A task type of 0 counts as no task, so a level with only zero types fails even
                // if the panel shows text.
                Assert.True(TaskManager.I.taskType.Any(t => t != 0) && tasks.Trim().Length > 0, "level " + level + " has no task");
                Assert.True(ObjectsManager.I.objectsList.Count > 0, "level " + level + " has no object");
                Assert.Empty(EngineLoop.Errors);
            }
        }

        string Texts(string panel)
        {
            // Joins the text of every tk2dTextMesh under the panel, one per line.
            return string.Join("\n", Host.Find(panel).GetComponentsInChildren<tk2dTextMesh>().Select(t => t.text));
        }

        [Fact]
        public void AWorkerCollectsAFoodPileAndBringsTheFoodHome()
        {
            StartLevel();
            // At 0.5 s the worker is on his way and food is still 1; the food is added only when
            // he gets back.
            Run("click Food_2", "wait 0.5");
            Assert.True(Exists("Worker(Clone)"));
            Assert.Equal(1, Have.food);

            Run("wait 2.5");
            // Food goes from 1 to 4 after the worker returns, and the pile and the worker are both
            // gone.
            Assert.Equal(4, Have.food);
            Assert.False(Exists("Food_2"));
            Assert.False(Exists("Worker(Clone)"));
            Assert.Contains("Food  text \"4\"", Host.Show());
        }

        [Fact]
        public void RemovingTheStoneTakesItsCostOpensThePathAndCountsTheTask()
        {
            StartLevel();
            var building = Host.Find("BuildingPlace_5").GetComponent<BaseObject>();
            // Before the stone is removed no path with one worker reaches the building place.
            Assert.False(ObjectsManager.I.PathExists(building, new ResourcesAmount { worker = 1 }));

            Run("click Stone01_4", "wait 0.1");
            // The cost is taken when the job starts: food drops from 1 to 0 within 0.1 s.
            Assert.Equal(0, Have.food);
            Run("wait 4");
            Assert.Contains("Text  text \"^c440FRemove stones\"", Host.Show());
            Run("wait 1");

            Assert.False(Exists("Stone01_4"));
            Assert.Equal(1, Have.stone);
            Assert.True(ObjectsManager.I.PathExists(building, new ResourcesAmount { worker = 1 }));
            // Index 0 is the first task of level 11, the stone task shown on the StartPanel.
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            // The done task plays its end and leaves the panel to the next one.
            Assert.False(Exists("Task1"));
            Assert.Contains("Text  text \"Build a house(1)\"", Host.Show());
        }

        [Fact]
        public void ALevelListingMoreThanSixTasksStillCountsItsFirstSix()
        {
            string task = "{\"task_type\": 5, \"task_amount\": 1}";
            // The single stone-task entry becomes six identical entries, so the level's task list
            // grows by five.
            StartLevel(assets: AssetsWith(("Levels/level_11.txt", task, string.Join(", ", Enumerable.Repeat(task, 6)))));
            Run("click Stone01_4", "wait 5");
            // The first task still counts the removed stone as 1.
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
        }

        [Fact]
        public void UpgradingTheHouseThenBuildingOnThePlaceAddsWorkers()
        {
            StartLevel();
            // Food and stone are gathered first so the upgrade can be paid, which leaves both at 0
            // while workers rise from 1 to 2.
            Run("click Food_2", "wait 3", "click Stone01_4", "wait 5", "click House01_1", "wait 7");
            Assert.True(Exists("House02_1"));
            Assert.False(Exists("House01_1"));
            Assert.Equal(2, Have.worker);
            Assert.Equal(new[] { 0, 0 }, new[] { Have.food, Have.stone });

            // Food and wood are gathered for building on the place, which adds a third worker and
            // counts the second task, index 1.
            Run("click Food_6", "click Wood_3", "wait 4", "click BuildingPlace_5", "wait 8");
            Assert.True(Exists("House01_5"));
            Assert.False(Exists("BuildingPlace_5"));
            Assert.Equal(3, Have.worker);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
        }

        [Fact]
        public void AllTasksDoneShowTheFinishPanelSaveTheStarsAndContinueGoesToLevel12()
        {
            StartLevel();
            // All jobs are done with no extra wait, which the test expects to earn three stars.
            PlayLevel11();
            Assert.True(Host.Find("FinishPanel").activeSelf);
            Assert.True(Host.Find("FinishPanel/Star3").activeSelf);
            Assert.True(Host.Find("FinishPanel/Expert").activeSelf);
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            // Loading the profile again shows the stars were written to storage, not only kept in
            // memory.
            PlayerProfile.I.Load();
            // Stars are stored by level minus one, so level 11 uses index 10.
            Assert.Equal(3, PlayerProfile.I.data.ids["Ann"].levelStars[10]);

            Run("click Expert/Continue");
            // Continue moves both the current and the highest open level to 12.
            Assert.Equal(12, Player.I.CurrentLevel);
            Assert.Equal(12, Player.I.MaxAvailableLevel);
            SceneManager.Load("GameTemplate");
            Run("wait 1");
            Assert.Contains("text \"Gather food (6)\"", Host.Show());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PauseStopsGameTimeContinuesRestartsWithConfirmAndLeavesForTheMap()
        {
            StartLevel();
            // Escape is sent right after the pile is clicked, so the worker's trip is frozen.
            Run("click Food_2", "key Escape");
            Assert.True(Host.Find("PausePanel").activeSelf);
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            Run("wait 5", "click PausePanel/Continue");
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            // Five seconds passed while paused, yet food is still 1, so paused time moved nothing.
            Assert.Equal(1, Have.food);

            Run("click PauseButton", "click PausePanel/Restart");
            Assert.Contains("text \"Do you really want to restart the level?\"", Host.Show());
            // No returns to the pause panel without restarting.
            Run("click ConfirmPanel/No");
            Assert.True(Host.Find("PausePanel").activeSelf);
            Run("click PausePanel/Restart", "click ConfirmPanel/Yes", "wait 2");
            Assert.True(Exists("Food_2"));
            Assert.True(Host.Find("StartPanel").activeSelf);
            // After the restart the pile is back and food is at its starting 1.
            Assert.Equal(1, Have.food);

            Run("click StartPanel/Ok", "wait 1", "click StartMessage/Ok", "click PauseButton", "click PausePanel/Map", "click ConfirmPanel/Yes", "wait 1");
            // Leaving for the map hands the next scene to the loader through NextScene.
            Assert.Equal("MetaMap", Player.I.NextScene);
        }

        [Fact]
        public void TheMillProducesFoodAndTheHumoristSpeedsItUp()
        {
            // Level 12 has a mill and a house with a humorist.
            StartLevel(12);
            // Waiting 10.2 s lets the mill make its first product.
            Run("wait 10.2", "hover Mill01_2", "unhover Mill01_2", "wait 0.3");
            var mill = Host.Find("Mill01_2").GetComponent<ProductionBuilding>();
            Assert.NotNull(mill.product);
            Run("click Mill01_2", "wait 1", "click " + mill.product.name, "wait 3");
            // Collecting the first product raises food from 1 to 2.
            Assert.Equal(2, Have.food);
            Run("wait 4.5");
            Assert.NotNull(mill.product);
            // The next product is worth twice its reward.
            Assert.Equal(2, mill.product.RewardMultiplier);

            Run("click " + mill.product.name, "wait 4");
            // The doubled product brings food from 2 to 6.
            Assert.Equal(6, Have.food);
            Run("wait 5");
            Assert.True(Host.Find("FinishPanel").activeSelf);
            // The host log must hold no "cannot" message from any command.
            Assert.DoesNotContain("cannot", Output.ToString());
        }

        [Fact]
        public void TheInfoPanelOfADoubledPileKeepsItsDoubledRewardWhenTheResourcesChange()
        {
            StartLevel(12);
            // Reads the reward value of the first info panel.
            string Give() => Host.Find("InfoPanel1/Give/Value").GetComponent<tk2dTextMesh>().text;
            Run("wait 10.2", "click Mill01_2", "wait 1", "click Food(Clone)", "wait 7.5", "hover Food(Clone)", "wait 0.5");
            Assert.Equal("4", Give());
            // The humorist comes home, and the house adds what he brings to the resources.
            Run("wait 20");
            // The reward still reads 4 after resources change.
            Assert.Equal("4", Give());
        }

        [Fact]
        public void TheMillsCountdownShowsAgainAfterEarlierOnesRanOutUnderThePointer()
        {
            StartLevel(12);
            // The pointer stays on the mill while its countdown runs out, and the work panel is
            // then gone.
            Run("wait 2", "hover Mill01_2", "wait 9.5");
            Assert.False(Exists("WorkPanel(Clone)"));
            // The second countdown also runs out under the pointer.
            Run("unhover Mill01_2", "click Food(Clone)", "wait 3", "hover Mill01_2", "wait 10");
            Assert.False(Exists("WorkPanel(Clone)"));
            Run("unhover Mill01_2", "click Food(Clone)", "wait 3", "hover Mill01_2", "wait 0.5");
            // The third hover still shows the countdown, at 8 s left; carriage returns are removed
            // so the newline match works on every platform.
            Assert.Contains("WorkPanel(Clone)  [WorkPanel]\n  Timer  text \"00:08\"", Host.Show().Replace("\r", ""));
        }

        [Fact]
        public void TheHumoristsColliderGivesTheMillItsSpeedUpWhileHeStandsInIt()
        {
            StartLevel(12);
            var mill = Host.Find("Mill01_2").GetComponent<ProductionBuilding>();
            // The first worker of the house flagged as the humorist's home.
            var humorist = ObjectsManager.I.objectsList.OfType<House>().First(h => h.IsHumoristHouse).workers[0];
            Run("click Mill01_2", "wait 1");
            Assert.Same(humorist, mill.CurrentHumorist);
            Assert.True(Host.Find("ActiveHumoristIcon").activeSelf);

            // His 20 s are over, but he stands in the box until he walks home.
            Run("wait 21");
            Assert.True(humorist.IsFree);
            Assert.Same(humorist, mill.CurrentHumorist);
            Run("wait 2");
            // Two seconds later he has left the box and the mill has no humorist.
            Assert.Null(mill.CurrentHumorist);
            Assert.False(Host.Find("ActiveHumoristIcon").activeSelf);
        }

        [Fact]
        public void PickedUpCoinsGoToTheProfileAndShowInTheCoinCounterAtOnce()
        {
            StartLevel(12);
            Assert.Contains("Coins  text \"0\"  [CoinsView]", Host.Show());
            Run("click Coins_4", "wait 3");
            // The three coins are stored in the profile at once, not at the level's end.
            Assert.Equal(3, PlayerProfile.I.data.ids["Ann"].coins);
            Assert.Contains("Coins  text \"3\"  [CoinsView]", Host.Show());
            Assert.False(Exists("Coins_4"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheHouseIconShowsWhetherTheUpgradesResourcesAreAtHandAsTheyComeAndGo()
        {
            StartLevel();
            string Icon() => Host.Find("House01_1/UpgradeIcon").GetComponent<tk2dSprite>().CurrentSprite.name;
            Assert.Equal("building_not_enough_resources_to_upgrade", Icon());
            // Food, wood and the stone give the resources the upgrade needs.
            Run("click Food_2", "wait 3", "click Wood_3", "wait 3", "click Stone01_4", "wait 5");
            Assert.Equal("building_enough_resources_to_upgrade", Icon());
            // Starting the building spends resources, so the icon turns back at once.
            Run("click BuildingPlace_5");
            Assert.Equal("building_not_enough_resources_to_upgrade", Icon());
        }

        [Fact]
        public void AWorkerIsHeardBuildingTheHouseThroughHisAnimationEvents()
        {
            StartLevel();
            // The worker has been building for 2.5 s when the sound is checked.
            Run("click Food_2", "wait 3", "click Wood_3", "wait 3", "click Stone01_4", "wait 5", "click BuildingPlace_5", "wait 2.5");
            Assert.Contains("playing city_sound_building", Host.Show());
        }

        [Fact]
        public void TwoWorkersHammeringABridgeAtOnceAreHeardOnceAsTheNextHammerStopsTheLast()
        {
            // Two data edits set up a bridge job that uses two workers at once, as the first check
            // below confirms.
            StartLevel(35, assets: AssetsWith(("Levels/level_35.txt", "\"type\": 3,", "\"type\": 4,"),
                ("Config/config.tsv", "act_remove_bridge01\t0\t1", "act_remove_bridge01\t0\t2")));
            Run("click Bridge01_2", "wait 1.6");
            Assert.Equal(2, ActionsQueueManager.I.actionsInProgress[0].usedWorkers.Count);
            // Only one build sound plays although two workers hammer.
            Assert.Single(Regex.Matches(Host.Show(), "playing sound_worker_build"));
        }

        [Fact]
        public void HoveringAnObjectShowsItsCostAndReward()
        {
            StartLevel();
            Run("hover Stone01_4", "wait 0.5");
            string screen = Host.Show();
            Assert.Contains("Title  text \"Stone\"", screen);
            // Carriage returns are removed so the multi-line text matches on every platform.
            Assert.Contains("Icon2  sprite resurses_food_1  [GameIconView]\n        Value1  text \"1\"\n        Value2  text \"1\"", screen.Replace("\r", ""));
            Assert.Contains("Icon  sprite resurses_stone_1  [GameIconView]\n        Value  text \"1\"", screen.Replace("\r", ""));
            Run("unhover Stone01_4");
            // Unhovering hides the second info panel.
            Assert.False(Host.Find("InfoPanel2").activeSelf);
        }

        [Fact]
        public void TheCameraZoomsWithTheWheelAndPansByDragOnlyWithinItsBoundsWhenZoomedIn()
        {
            StartLevel();
            var camera = Host.Find("Camera");
            // At zoom 1 a drag leaves the camera at x 0.
            Run("drag 500 400 300 400");
            Assert.Equal(0f, camera.transform.position.x);

            // Two wheel steps give a zoom factor of 1.1.
            Run("wheel 1", "wheel 1");
            Assert.Equal(1.1f, camera.GetComponent<tk2dCamera>().ZoomFactor, 3);
            Run("drag 500 400 300 400");
            // A 200 pixel drag already reaches the bound, about 46.5, checked to one decimal.
            Assert.Equal(46.5f, camera.transform.position.x, 1);
            Run("drag 1000 400 0 400");
            // The bound is half the 1024 width minus half the visible width 1024/1.1, so 512 -
            // 465.45 = 46.55; a 1000 pixel drag stays at it.
            Assert.Equal(1024 / 2f - 1024 / 2.2f, camera.transform.position.x, 1);
        }
    }
}
