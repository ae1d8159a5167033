/*
 * Plays each in-game tutorial through LevelFixture. The level is opened without play, hints are
 * switched on, GameTemplate is loaded and the start panels are dismissed. Each test then clicks
 * through or waits on the tutorial steps, found by path under the tutorial's clone name. UIBlocker
 * is present while a step holds input. Each test checks that its last step removes both the step
 * and the blocker, and that EngineLoop reported no errors. Waits are in game time, so their
 * lengths follow the level's own timings.
 */
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// The in-level tutorials, each from the start of game time through the event it waits for.
    public class TutorialTests : LevelFixture
    {
        /// Starts the level with hints on; the tutorial's first step shows once game time starts.
        void StartWithTutorial(int level, string tutorial, string firstStep)
        {
            // TutorialEnabled is set between opening the level and loading GameTemplate, so the
            // scene starts with hints on.
            StartLevel(level, play: false);
            Player.I.TutorialEnabled = true;
            SceneManager.Load("GameTemplate");
            Run("wait 1", "click StartPanel/Ok", "wait 1");
            // After StartPanel is dismissed, StartMessage still stands and the first step must not
            // exist yet.
            Assert.False(Exists(tutorial + "/" + firstStep));
            Run("click StartMessage/Ok", "wait 1");
            Assert.True(Exists(tutorial + "/" + firstStep));
        }

        [Fact]
        public void TheBoostTutorialStepsOnWhenTheSpeedBoostRuns()
        {
            StartWithTutorial(31, "Tutorial07(Clone)", "Boost");
            Assert.True(Exists("UIBlocker"));
            Run("click BoostMovementSpeed/Button");
            // During the Boost step, only the highlighted BoostButton takes clicks and the normal
            // button beneath it is covered.
            Assert.Contains("cannot click BoostMovementSpeed/Button: behind BoostButton", Output.ToString());
            Run("click Boost/BoostButton", "wait 1");
            // Running the boost replaces the Boost step with the Speed step.
            Assert.True(Exists("Tutorial07(Clone)/Speed") && !Exists("Tutorial07(Clone)/Boost"));
            Run("click Speed/Ok");
            Assert.False(Exists("Tutorial07(Clone)/Speed") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheGremlinTutorialMarksTheGremlinAndFinishesWhenAWizardDrivesItOffThoughTheTipIsClickedLate()
        {
            StartWithTutorial(32, "Tutorial12(Clone)", "Gremlin");
            Assert.False(Exists("UIBlocker") || Exists("Tip"));
            // Polls in 0.1 s steps for up to 5 s of game time (50 × 0.1), until the gremlin's tip
            // appears.
            for (int i = 0; i < 50 && !Exists("Tip"); i++) Run("wait 0.1");
            Assert.True(Exists("Tip") && Exists("Gremlin(Clone)/Arrow") && Exists("UIBlocker"));
            // The tip is left for 7 s before it is clicked, and the Wizard step still follows, so
            // a late click is accepted.
            Run("wait 7", "click Tip");
            Assert.True(Exists("Tutorial12(Clone)/Wizard") && !Exists("Tip") && !Exists("Arrow"));
            // Within 3 s the wizard drives the gremlin off and the tutorial ends.
            Run("wait 3");
            Assert.False(Exists("Gremlin(Clone)") || Exists("Tutorial12(Clone)/Wizard") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheGremlinTutorialWithItsTipNeverClickedEndsWhenTheNextGremlinHasLeft()
        {
            StartWithTutorial(32, "Tutorial12(Clone)", "Gremlin");
            // After 30 s with no tip click, the tip and the gremlin are gone, but the Wizard step
            // and the blocker remain.
            Run("wait 30");
            Assert.True(Exists("Tutorial12(Clone)/Wizard") && Exists("UIBlocker") && !Exists("Tip") && !Exists("Gremlin(Clone)"));
            // Another 20 s lets the next gremlin come and leave, which ends the tutorial.
            Run("wait 20");
            Assert.False(Exists("Tutorial12(Clone)/Wizard") || Exists("UIBlocker") || Exists("Gremlin(Clone)"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheMarketTutorialPassesTheClickToTheHallAndStepsOnWhenItsWorkIsDone()
        {
            StartWithTutorial(15, "Tutorial10(Clone)", "Hall");
            // The click passes through the tutorial to the hall and closes the Hall step.
            Run("click HallButton", "wait 1");
            Assert.False(Exists("Tutorial10(Clone)/Hall") || Exists("UIBlocker"));
            Run("wait 11");
            // After 11 s the hall's work leaves 35 food and 12 gems, and the Done step shows.
            Assert.Equal(new[] { 35, 12 }, new[] { Have.food, Have.gem });
            Assert.True(Exists("Tutorial10(Clone)/Done"));
            Run("click Done/Ok");
            Assert.False(Exists("Tutorial10(Clone)/Done") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheQueueTutorialStepsOnAfterThreeQueuedClicksAndEndsWhenOneIsTakenOut()
        {
            StartWithTutorial(11, "Tutorial09(Clone)", "Queue");
            Run("click Food_2");
            // Food_2 is not one of the highlighted queue targets, so UIBlocker stops the click.
            Assert.Contains("cannot click Food_2: behind UIBlocker", Output.ToString());
            Run("click Queue/Pile1", "click Queue/Pile2");
            Assert.True(Exists("Tutorial09(Clone)/Queue"));
            Run("click Queue/Pile3");
            // Three clicks give three actions. The count adds queued and in-progress actions
            // because the first may already have started.
            Assert.Equal(3, ActionsQueueManager.I.actionsQueue.Count + ActionsQueueManager.I.actionsInProgress.Count);
            Assert.True(Exists("Tutorial09(Clone)/Cancel"));
            // Cancel/Pile takes one action out, so Stone01_4 is no longer queued.
            Run("click Cancel/Pile");
            Assert.DoesNotContain(ActionsQueueManager.I.actionsQueue, a => a.target.name == "Stone01_4");
            Assert.Equal(1, Have.food);
            Assert.False(Exists("Tutorial09(Clone)/Cancel") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheObstacleTutorialWaitsAfterItsNoteUntilTheTrollIsRemoved()
        {
            StartWithTutorial(33, "Tutorial11(Clone)", "Obstacle");
            Run("click Obstacle/Ok");
            Assert.False(Exists("Tutorial11(Clone)/Obstacle") || Exists("UIBlocker"));
            // 4.5 s is long enough for the troll to be removed, after which the Done step appears.
            Run("click Troll_2", "wait 4.5");
            Assert.False(Exists("Troll_2"));
            Assert.True(Exists("Tutorial11(Clone)/Done"));
            Run("click Done/Ok");
            Assert.False(Exists("Tutorial11(Clone)/Done") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheStoneTutorialWaitsForTheStoneThenShowsTheGremlinTipWhenTheGremlinComes()
        {
            StartWithTutorial(34, "Tutorial16(Clone)", "Intro");
            Run("click Intro/Ok", "click Stone/Ok");
            Assert.False(Exists("Tutorial16(Clone)/Stone") || Exists("UIBlocker"));
            // The stone is cleared within 5 s. 3.5 s later the gremlin arrives and its tip step
            // shows with an arrow on it.
            Run("click Stone01_4", "wait 5");
            Assert.False(Exists("Stone01_4") || Exists("UIBlocker"));
            Run("wait 3.5");
            Assert.True(Exists("Tutorial16(Clone)/GremlinTip") && Exists("Gremlin(Clone)/Arrow"));
            Run("click GremlinTip/Ok");
            Assert.False(Exists("GremlinTip") || Exists("Arrow") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheBridgeTutorialWaitsAfterItsNoteUntilTheBridgeIsBuilt()
        {
            StartWithTutorial(35, "Tutorial02(Clone)", "Bridge");
            Run("click Bridge/Ok");
            Assert.False(Exists("Tutorial02(Clone)/Bridge") || Exists("UIBlocker"));
            Run("click Bridge01_2", "wait 4.5");
            // Building the bridge leaves 1 wood.
            Assert.Equal(1, Have.wood);
            Assert.True(Exists("Tutorial02(Clone)/Done"));
            Run("click Done/Ok");
            Assert.False(Exists("Tutorial02(Clone)/Done") || Exists("UIBlocker"));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
