/*
 * Plays shipped levels 13 to 23 through host clicks and waits, and checks state fields, sprite
 * names, the resource counts in Have and the task counters in TaskManager. Each test starts one
 * level with StartLevel, queues clicks on named objects, and waits long enough for the sent units
 * to walk and work before it asserts. Several tests first click an unreachable or unprepared
 * target to see the refusal panel, then open the way and repeat the same click. Get and Sprite
 * find objects by their scene name, and a changed sprite name is the usual sign of a new state.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The map object families, one test per family on the shipped levels 13 and up, then their refusals.
    public class FamilyTests : LevelFixture
    {
        /// <summary>
        /// Looks up the scene object by name and returns its component of type T.
        /// </summary>
        T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

        /// <summary>
        /// Name of the sprite the object currently shows, used to tell states and tiers apart.
        /// </summary>
        string Sprite(string name) { return Get<BaseObject>(name).spriteObject.CurrentSprite.name; }

        [Fact]
        public void AFarmIsRestoredGrowsAndIsHarvestedAndADryFarmIsWateredFirst()
        {
            StartLevel(13);
            Run("click Farm_4", "wait 6");
            Assert.Equal(FarmState.ProductionInProgress, Get<Farm>("Farm_4").farmState);
            Assert.Equal(58, Have.food);
            // The task line, with its colour-code prefix, is still shown while farms remain to
            // restore.
            Assert.Contains("text \"^c440FRestore farms\"", Host.Show());

            Run("wait 6", "click Farm_5", "click Farm_6", "wait 8");
            Assert.Equal(FarmState.ProductionInProgress, Get<Farm>("Farm_5").farmState);
            Assert.Equal(FarmState.ProductionInProgress, Get<Farm>("Farm_6").farmState);
            Assert.Equal(61, Have.food);
            // Clicking the grown Farm_6 harvests it and leaves it Dry with the dry sprite, so it
            // needs water before its next crop.
            Run("wait 7", "click Farm_6", "wait 8");
            Assert.Equal(FarmState.Dry, Get<Farm>("Farm_6").farmState);
            Assert.Equal("farm_grapes_dry", Sprite("Farm_6"));
            Assert.Equal(65, Have.food);
        }

        [Fact]
        public void ADeadTreeIsRestoredAndAGardenBedIsPlantedThenWateredIntoATree()
        {
            StartLevel(13);
            Run("click DeadTree_8", "wait 7");
            Assert.True(Get<DeadTree>("DeadTree_8").isRestored);
            Assert.Equal("garden_tress_3", Sprite("DeadTree_8"));
            Run("click GardenTree_9", "wait 6");
            // One click and six seconds plant the bed as a sprout, which does not yet count toward
            // task 2.
            Assert.Equal(GardenTree.State.sprout, Get<GardenTree>("GardenTree_9").state);
            Assert.Equal(0, TaskManager.I.taskHaveAmount[2]);

            Run("click GardenTree_9", "wait 2");
            // The second click sends a fireman, who has chosen WaterColumn_3 as his water source
            // two seconds in.
            Assert.Equal("WaterColumn_3", Get<Fireman>("Fireman(Clone)").targetWaterColumn.name);
            Run("wait 6");
            Assert.Equal("garden_tress_1", Sprite("GardenTree_9"));
            // After growth the counters at indices 1 and 2 both read 1, one for the restored tree
            // and one for the grown bed.
            Assert.Equal(new[] { 1, 1 }, TaskManager.I.taskHaveAmount.Skip(1).Take(2));
        }

        [Fact]
        public void ADestroyedWaterColumnIsRestoredAndTwoFiremenActivateTheWell()
        {
            StartLevel(13);
            // Both columns are clicked together, so the nine-second wait covers both jobs.
            Run("click WaterColumn_7", "click WaterColumn_10", "wait 9");
            Assert.False(Get<WaterColumn>("WaterColumn_7").isDestroyed);
            Assert.Equal("water_column_1", Sprite("WaterColumn_7"));
            Assert.True(Get<WaterColumn>("WaterColumn_10").activated);
            Assert.Equal("well_activated", Sprite("WaterColumn_10"));
            // Food is offset by 15 so both values fit one array check: food is 40 and stone is 22.
            Assert.Equal(new[] { 25, 22 }, new[] { Have.food - 15, Have.stone });
            Assert.Equal(1, TaskManager.I.taskHaveAmount[3]);
            Run("wait 4");
            // Of the fire house's three unit icons, the first two are drawn and the third is not.
            Assert.Equal(new[] { true, true, false }, Enumerable.Range(1, 3).Select(i => Host.Find("FiremanHouse02_2/UnitIcon" + i).GetComponent<Renderer>().enabled));
        }

        [Fact]
        public void RestorableSitesAreRestoredAndCountTheirTasksAndTheBeehiveSendsTheBeesAway()
        {
            StartLevel(14);
            Run("click Tower_8");
            // Tower_8 starts unreachable; the same click succeeds at the end of the run once the
            // other sites are restored.
            Assert.True(Host.Find("NoWayPanel").activeSelf);
            Run("click Stoneheadge_2", "click MagicTree_3", "wait 8", "click Beehives_4", "click FishNet_5", "wait 8", "click FishNet_6", "click Tower_8", "wait 8");
            Assert.Equal("stonehenge_part_1_norm", Sprite("Stoneheadge_2"));
            Assert.True(Get<MagicTree>("MagicTree_3").isRestore);
            Assert.Equal(new[] { "beehive_1", "Fishnet", "flower_1" }, new[] { Sprite("Beehives_4"), Sprite("FishNet_5"), Sprite("FishNet_6") });
            // The beehive's Broken child stops rendering once the hive is restored.
            Assert.False(Host.Find("Beehives_4/Broken").GetComponent<MeshRenderer>().enabled);
            Assert.True(Host.Find("Tower_8/SignalFire").activeSelf);
            // All six task counters reach 1, and the further wait lets the finish panel open.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, TaskManager.I.taskHaveAmount);
            Run("wait 8");
            Assert.True(Host.Find("FinishPanel").activeSelf);
        }

        [Fact]
        public void TheWharfStatueAndCastleAreRestoredTheMarketTradesAndTheRestoredAltarProduces()
        {
            StartLevel(15);
            Run("click Wharf_2", "click Statue_3", "wait 8", "click Castle_4", "wait 1", "click Hall_5", "wait 12");
            Assert.Equal(new[] { "ship_done", "statue" }, new[] { Sprite("Wharf_2"), Sprite("Statue_3") });
            Assert.True(Get<Castle>("Castle_4").isRestore);
            // Food and gem are read after all four clicks, so they hold the combined result of the
            // restores and the trade.
            Assert.Equal(new[] { 30, 11 }, new[] { Have.food, Have.gem });
            Run("click Altar_6", "wait 13");
            var altar = Get<Altar>("Altar_6");
            Assert.Equal("altar_normal", Sprite("Altar_6"));
            // The altar spawns a Food clone, and clicking that clone is how its output is
            // collected.
            Assert.Equal("Food(Clone)", altar.product.name);
            Run("click Food(Clone)", "wait 7");
            Assert.Equal(29, Have.food);
            Assert.Equal(new[] { 1, 1, 1, 1, 0, 9 }, TaskManager.I.taskHaveAmount);
        }

        [Fact]
        public void AMultiStepSiteTakesEachStepForItsOwnCostAndTheLastStepCountsItsTask()
        {
            StartLevel(16);
            // The component is fetched up front so CurrentStep can be read after all three steps.
            var grandma = Get<GnomesGarden.Objects.MapObjects.GrandmaHouse>("GrandmaHouse_5");
            Run("click GrandmaHouse_5", "wait 9");
            Assert.Equal("grandma_house_state_1", Sprite("GrandmaHouse_5"));
            Assert.Equal(new[] { 290, 185, 195 }, new[] { Have.food, Have.wood, Have.stone });
            Run("click GrandmaHouse_5", "wait 9", "click GrandmaHouse_5", "wait 9");
            Assert.Equal(3, grandma.CurrentStep);
            Assert.Equal("grandma_house_state_3", Sprite("GrandmaHouse_5"));
            Assert.Equal(3, TaskManager.I.CurrentStep);
            // Steps two and three took 60 food, 50 wood and 30 stone between them, starting from
            // 290, 185 and 195.
            Assert.Equal(new[] { 230, 135, 165 }, new[] { Have.food, Have.wood, Have.stone });
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            // Only the last step counts the task, after which the panel has no second task row.
            Assert.False(Exists("TasksPanel/Task1"));
        }

        [Fact]
        public void TheMushroomHouseOnItsOwnLevelCountsItsOwnGradeTaskWithNoError()
        {
            StartLevel(23);
            Run("click MushroomHouse_6", "wait 9", "click MushroomHouse_6", "wait 9");
            Assert.Equal("mushroom_house_state_2", Sprite("MushroomHouse_6"));
            Assert.Equal(97, Have.gem);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            Assert.False(Exists("TasksPanel/Task1"));
            // Output is the writer the host logs to, so this catches any error written while the
            // grade task was counted.
            Assert.DoesNotContain("Error:", Output.ToString());
        }

        [Fact]
        public void APortalPairIsRebuiltAndActivatedThenUnitsCrossItAndTheCablewayCabinCarriesThem()
        {
            StartLevel(18);
            // Food_6 is out of reach until the portals work.
            Run("click Food_6");
            Assert.True(Host.Find("NoWayPanel").activeSelf);
            // The first Portal_3 click rebuilds the pair, as Portal_5's flag shows; a second click
            // activates both.
            Run("click Portal_3", "wait 7");
            Assert.True(Get<Portal>("Portal_5").Rebuilded);
            Assert.Equal(new[] { 25, 20 }, new[] { Have.food, Have.stone });
            Run("click Portal_3", "wait 7");
            Assert.True(Get<Portal>("Portal_5").Activated);
            Assert.Equal(new[] { "portal_blue", "portal_blue" }, new[] { Sprite("Portal_3"), Sprite("Portal_5") });
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            Run("click Food_6", "wait 5");
            Assert.Equal(28, Have.food);

            Run("click Cableway_4", "wait 7");
            Assert.True(Get<Cableway>("Cableway_7").isRestore);
            Run("click Stone01_8", "wait 2");
            var worker = Host.Find("Worker(Clone)").GetComponent<Unit>();
            // Two seconds in, the worker is still left of x 100, and two seconds later he is at x
            // 410, rounded to whole units, after the cabin ride.
            Assert.True(worker.transform.position.x < 100);
            Run("wait 2");
            Assert.Equal(410, worker.transform.position.x, 0);
            Run("wait 5");
            Assert.Equal(new[] { 1, 1, 1 }, TaskManager.I.taskHaveAmount.Take(3));
        }

        [Fact]
        public void AFiremanCatchesASheepThatWalksIntoTheRestoredSheepfold()
        {
            StartLevel(19);
            Run("click Sheepfold01_3", "wait 7");
            // Restoring replaces Sheepfold01_3 with a Sheepfold02_3 object, which the later lookup
            // depends on.
            Assert.True(Exists("Sheepfold02_3"));
            Assert.Equal(new[] { 38, 26 }, new[] { Have.food, Have.wood });
            Run("click SheepObstacle_4", "wait 6");
            var fold = Get<Assets.Scripts.Objects.MapObjects.Sheepfold>("Sheepfold02_3");
            // The fold's list holds exactly one sheep, marked destroyed and placed at the fold,
            // and the sheep obstacle is gone.
            Assert.True(fold.sheps.Single().Destroyed);
            Assert.Equal(new Vector3(-200, -160, 200), fold.sheps[0].transform.position);
            Assert.False(Exists("SheepObstacle_4"));
            Assert.Equal(new[] { 1, 1 }, TaskManager.I.taskHaveAmount.Take(2));
        }

        [Fact]
        public void TheDevocoteIsUpgradedThroughItsTiersByAWorkerThenAFireman()
        {
            StartLevel(19);
            // Each tier is a separately named object, so the lookup name goes from Devocote01_5 to
            // 02 and 03.
            Assert.Equal("devocote_01", Sprite("Devocote01_5"));
            Run("click Devocote01_5", "wait 7");
            Assert.Equal("devocote_02", Sprite("Devocote02_5"));
            Assert.Equal(new[] { 35, 25 }, new[] { Have.food, Have.wood });
            Run("click Devocote02_5", "wait 7");
            Assert.Equal("devocote_03", Sprite("Devocote03_5"));
            // Food and wood stay the same after the second tier as after the first, so the
            // fireman's upgrade costs neither.
            Assert.Equal(new[] { 35, 25 }, new[] { Have.food, Have.wood });
            Assert.Equal(new[] { 2, 1 }, new[] { TaskManager.I.currentDevocote, TaskManager.I.taskHaveAmount[2] });
        }

        [Fact]
        public void ASheepWithoutARestoredFoldAndADryFarmWithoutAWaterColumnAreRefused()
        {
            StartLevel(19);
            Run("click SheepObstacle_4");
            Assert.True(Host.Find("SheepfoldNotRestoredPanel").activeSelf);
            Run("click Farm_6");
            Assert.True(Host.Find("NoWellPanel").activeSelf);
            // Both refusals leave the action queue empty.
            Assert.Empty(ActionsQueueManager.I.actionsQueue);

            // After WaterColumn_7 is restored, the same Farm_6 click is accepted and shows as one
            // action in progress.
            Run("click WaterColumn_7", "wait 7", "click Farm_6", "wait 1");
            Assert.Single(ActionsQueueManager.I.actionsInProgress);
            Run("wait 10");
            Assert.Equal(FarmState.ProductionInProgress, Get<Farm>("Farm_6").farmState);
        }

        [Fact]
        public void AFiremanOpensTheFernTheKrakenAndTheTwoPassObstacleTakeTwoPassesAndTheMovableObstacleComesBackElsewhere()
        {
            StartLevel(20);
            Run("click Food_4");
            Assert.True(Host.Find("NoWayPanel").activeSelf);
            Run("click Fern_3", "wait 5", "click Food_4", "wait 5");
            Assert.True(Get<Obstacle>("Fern_3").IsOpened);
            Assert.Equal(33, Have.food);
            Run("hover Fern_3");
            // The opened fern's collider is off, and the host logs that instead of hovering.
            Assert.Contains("cannot hover Fern_3: its collider is switched off", Output.ToString());

            Run("click MultiStage_6", "wait 6");
            // One pass leaves the two-pass obstacle ReadyToDestroy; the second pass below removes
            // it.
            Assert.True(Get<Obstacle>("MultiStage_6").ReadyToDestroy);

            var movable = Get<Assets.Scripts.Objects.MapObjects.MovableObstacle>("MovableObstacle_7");
            Run("click MovableObstacle_7", "wait 6");
            // While the movable obstacle relocates, its collider is off; once it settles on
            // obstacle point 2 or 5, the collider is back on.
            Assert.False(movable.GetComponent<Collider>().enabled);
            Run("wait 6");
            Assert.Contains(movable.ObjectPathPoint.PointID, new[] { 2, 5 });
            Assert.True(movable.ObjectPathPoint.IsObstaclePoint);
            Assert.True(movable.GetComponent<Collider>().enabled);

            Run("click MultiStage_6", "wait 6");
            Assert.False(Exists("MultiStage_6"));
            Assert.Equal(new[] { 18, 8 }, new[] { Have.wood, Have.gem });

            Run("click Waterlily_5", "wait 6");
            // The first Waterlily click removes the kraken child without counting the task; the
            // second counts it and costs one more food, 31 down to 30.
            Assert.False(Exists("Waterlily_5/kraken"));
            Assert.Equal(new[] { 31, 0 }, new[] { Have.food, TaskManager.I.taskHaveAmount[0] });
            Run("click Waterlily_5", "wait 6");
            Assert.Equal(new[] { 30, 1 }, new[] { Have.food, TaskManager.I.taskHaveAmount[0] });
        }
    }
}
