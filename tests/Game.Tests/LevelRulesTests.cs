/*
 * Checks the rules the level jobs rest on, using the default level: queued actions and their
 * reserved costs, the path graph around an obstacle, and star loss over time. Tests read
 * ActionsQueueManager and PathGraph directly, alongside screen dumps and the saved profile.
 */
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The rules the level jobs rest on: the action queue and its refusals, the way through obstacles, stars by time.
    public class LevelRulesTests : LevelFixture
    {
        [Fact]
        public void ClicksQueueWithTheirCostReservedAndASecondClickCancelsAndRefunds()
        {
            StartLevel();
            Run("click Food_2", "click Wood_3", "click Stone01_4");
            Assert.Equal(3, ActionsQueueManager.I.actionsQueue.Count + ActionsQueueManager.I.actionsInProgress.Count);
            // Each click reserves its cost at once, so three queued actions leave food at 0.
            Assert.Equal(0, Have.food);

            Run("click Stone01_4");
            // Clicking Stone01_4 again cancels its action and refunds 1 food.
            Assert.Equal(1, Have.food);
            Assert.DoesNotContain(ActionsQueueManager.I.actionsQueue, a => a.target.name == "Stone01_4");

            Run("wait 6");
            Assert.Equal(new[] { 4, 2, 0 }, new[] { Have.food, Have.wood, Have.stone });
            // After the wait the two remaining actions have run, and the cancelled stone is still
            // there.
            Assert.True(Exists("Stone01_4"));
        }

        [Fact]
        public void WithoutTheCostTheNotEnoughResourcesPanelShowsWhatIsMissing()
        {
            StartLevel();
            Run("click BuildingPlace_5");
            string screen = Host.Show();
            Assert.Contains("NoResourcesPanel2", screen);
            Assert.Contains("Need1  text \"1\"", screen);
            Assert.Contains("Need2  text \"2\"", screen);
            Assert.Empty(ActionsQueueManager.I.actionsQueue);
            Assert.Equal(1, Have.food);

            Run("wait 1.5");
            Assert.False(Host.Find("NoResourcesPanel2").activeSelf);
        }

        [Fact]
        public void ABlockedWayIsRefusedWithTheWayHighlightedAndOpensWhenTheObstacleGoes()
        {
            StartLevel();
            var house = PathGraph.I.GetPathPointById(1);
            var behind = PathGraph.I.GetPathPointById(7);
            // Without the obstacle flag there is no path; with it, a path through the obstacle is
            // found.
            Assert.Equal(PathPointToFind.PNT_NO_WAY, PathGraph.I.CalculatePath(house, behind).length);
            Assert.True(PathGraph.I.CalculatePath(house, behind, true).ContainsObstacle);

            Run("click Food_6");
            Assert.True(Host.Find("NoWayPanel").activeSelf);
            Assert.Contains("PathPoint(Clone)  sprite path_point_red", Host.Show());
            Assert.Empty(ActionsQueueManager.I.actionsQueue);

            Run("click Stone01_4", "wait 5");
            PathInfo open = PathGraph.I.CalculatePath(house, behind);
            // Once the stone is gone, the way from point 1 to point 7 runs 1, 2, 5, 7.
            Assert.Equal(new[] { 1, 2, 5, 7 }, open.Select(p => p.PointID));
            Assert.False(open.ContainsObstacle);
        }

        [Fact]
        public void StarsDropAtTheEndConditionTimesAndTheFinishSavesWhatIsLeft()
        {
            StartLevel();
            Run("wait 89");
            // Three stars remain at 89 seconds and two at 91.
            Assert.Equal(3, Player.I.currStarsAmount);
            Run("wait 2");
            Assert.Equal(2, Player.I.currStarsAmount);
            Assert.False(Host.Find("TimerPanel/Star1").activeSelf);

            // Finishing later leaves one star, and the saved profile keeps 1 at index 10.
            PlayLevel11(waitBeforeBuilding: 50);
            Assert.Equal(1, Player.I.currStarsAmount);
            Assert.True(Host.Find("Normal").activeSelf);
            Assert.False(Host.Find("FinishPanel/Star2").activeSelf);
            PlayerProfile.I.Load();
            Assert.Equal(1, PlayerProfile.I.data.ids["Ann"].levelStars[10]);
        }
    }
}
