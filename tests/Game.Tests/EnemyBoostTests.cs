/*
 * Drives numbered levels with text commands passed to Run, such as "wait 30" or "click Food_2",
 * and checks the outcome through Host.Find, the text of Host.Show, resource counts on Have and the
 * state of the game's managers. Each test starts one level, advances it by waits and clicks, then
 * asserts. TimeBar and PlaceWhenGone are helpers that read state between commands.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// Boosts, enemies, achievements, hidden-object levels and in-level tutorials, one test per job, then the gates.
    public class EnemyBoostTests : LevelFixture
    {
        static BoostsManager.Boost Boost(BoostsManager.BoostType type) { return BoostsManager.I.boosts[type]; }

        /// <summary>
        /// Reads the Value of the object named Progress, which the progress bar keeps clamped to
        /// 0..1, so the freeze test can compare it before and after a wait.
        /// </summary>
        float TimeBar { get { return Host.Find("Progress").GetComponent<tk2dUIProgressBar>().Value; } }

        [Fact]
        public void BoostsCoolDownThenFreezeTimeStopsTheTimerAndTheSpeedBoostsHurryTheWorkers()
        {
            StartLevel(31);
            Run("wait 30");
            Assert.Contains("Fill  sprite boost_WorkSpeed fill 0.52", Host.Show());
            // After freezing, a 31-second wait is long enough for FreezeTime to stop working and
            // for the work-speed fill to climb from 0.52 to 1.00.
            Run("click BoostFreezeTime/Button", "wait 31");
            Assert.False(Boost(BoostsManager.BoostType.FreezeTime).isWorking);
            Assert.Contains("Fill  sprite boost_WorkSpeed fill 1.00", Host.Show());

            Run("click BoostFreezeTime/Button", "click BoostMovementSpeed/Button", "click BoostWorkSpeed/Button", "click Food_2");
            float time = TimeBar;
            Run("wait 1.5");
            Assert.Equal(4, Have.food);
            // While FreezeTime runs, the time bar must not move across the 1.5 seconds, even
            // though the food is still collected.
            Assert.Equal(time, TimeBar);
            Assert.True(Host.Find("BoostWorkSpeed/Active").activeSelf);

            Run("wait 15");
            // Fifteen seconds later the bar has moved below its frozen value and
            // MovementSpeedCoeff is back at 1, so those boosts have ended.
            Assert.True(TimeBar < time);
            Assert.Equal(1f, BoostsManager.I.MovementSpeedCoeff);
            Assert.Contains("Fill  sprite boost_WorkSpeed fill 0.11", Host.Show());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ABoostTheLevelDoesNotListIsNotOfferedAndCannotBeUsed()
        {
            StartLevel(11);
            Run("wait 61");
            Assert.False(Host.Find("BoostFreezeTime").activeSelf);
            // Calling UseBoost directly for a boost the level does not offer must leave it not
            // working.
            BoostsManager.I.UseBoost(BoostsManager.BoostType.WorkSpeed);
            Assert.False(Boost(BoostsManager.BoostType.WorkSpeed).isWorking);
        }

        [Fact]
        public void AGremlinStealsAPileAWizardDrivesItOffForATrophyAndAChestOpensAfterThreeClicks()
        {
            StartLevel(32);
            Run("wait 15");
            Assert.False(Exists("Food_3"));
            Run("click Gremlin(Clone)/Click", "wait 3");
            Assert.False(Exists("Gremlin(Clone)"));
            Assert.Equal(5, Have.food);
            // The wizard stands listed on the point he reached only, and the gone gremlin on none.
            Assert.Single(PathGraph.I.pathPoints, p => p.PointObjects.Any(o => o is Wizard));
            Assert.DoesNotContain(PathGraph.I.pathPoints, p => p.PointObjects.Any(o => o is Gremlin));
            Assert.Contains("Trophy  [AchievementElement]  sprite KeepThief", Host.Show());
            PlayerProfile.I.Load();
            Assert.Equal(1, PlayerProfile.I.data.ids["Ann"].achievements[(int)AchievementType.KeepThief]);

            Assert.False(Exists("Chest(Clone)"));
            Run("click Stone01_4", "wait 6");
            Assert.Equal(1, Have.stone);
            // Two clicks leave the chest standing and the third removes it; its contents are
            // checked only as ranges of gems and stones.
            Run("click Chest(Clone)/Click", "click Chest(Clone)/Click", "wait 1");
            Assert.True(Exists("Chest(Clone)"));
            Run("click Chest(Clone)/Click", "wait 1");
            Assert.False(Exists("Chest(Clone)"));
            Assert.InRange(Have.gem, 3, 6);
            Assert.InRange(Have.stone, 4, 7);
        }

        [Fact]
        public void AGremlinAndAChestThatAreLeftAloneWalkBackAndAreDestroyedThere()
        {
            StartLevel(32);
            Run("click Stone01_4", "wait 19");
            Assert.Equal(new Vector3(200, 0, 200), Host.Find("Gremlin(Clone)").transform.position);
            Assert.True(Exists("Gremlin(Clone)/ResourceIcon") && Exists("Chest(Clone)"));
            // The chest must be gone within 3 seconds and the gremlin within 9, each at the point
            // shown; afterwards Host.Find throws for both names.
            Assert.Equal(new Vector3(0, -160, 200), PlaceWhenGone("Chest(Clone)", 3));
            Assert.Equal(new Vector3(200, 0, 200), PlaceWhenGone("Gremlin(Clone)", 9));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Host.Find("Gremlin(Clone)"));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Host.Find("Chest(Clone)"));
            Assert.DoesNotContain("Error", Output.ToString());
        }

        /// Where the enemy stood in the last frame before it was destroyed, frame by frame for at most that many seconds.
        Vector3 PlaceWhenGone(string name, float seconds)
        {
            Vector3 place = Host.Find(name).transform.position;
            // Each step checks Exists, records the position, then waits one frame, so place holds
            // the last position seen while the object still existed; 3 seconds allows at most 90
            // steps.
            for (int i = 0; i < seconds * 30 && Exists(name); i++, Run("wait 0.0333"))
                place = Host.Find(name).transform.position;
            return place;
        }

        [Fact]
        public void AWizardRemovesTheTrollAndTheSleepyhead()
        {
            StartLevel(33);
            // The troll is still there after 3.5 seconds and gone one second later, which also
            // counts once toward the first task.
            Run("click Troll_2", "wait 3.5");
            Assert.True(Exists("Troll_2"));
            Run("wait 1");
            Assert.False(Exists("Troll_2"));
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            Run("wait 2", "click Sleepyhead_3", "wait 5");
            Assert.False(Exists("Sleepyhead_3"));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
