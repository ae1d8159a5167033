// The GameTemplate scene's in-level tutorials: one template per tutorial in the tutorials manager's list, with the
// level (Player.RealLevel) it runs on; each step is a panel with its text and the buttons the tutorial listens to.
using System.Collections.Generic;
using TimeManagerEngine;
using Tutorial.TutorialImplementations;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void Tutorials(TutorialsManager manager)
        {
            manager.Set("implementationsPrefabsDescriptions", new[]
            {
                TutorialTemplate(-9, HiddenObjectTutorial()),
                TutorialTemplate(21, SpeedBoostTutorial()),
                TutorialTemplate(22, GremlinTutorial()),
                TutorialTemplate(5, HallTutorial()),
                TutorialTemplate(1, QueueTutorial()),
                TutorialTemplate(23, ObstacleTutorial()),
                TutorialTemplate(24, StoneAndGremlinTutorial()),
                TutorialTemplate(25, BridgeTutorial()),
            });
        }

        static TutorialsManager.ImplementationPrefabDescription TutorialTemplate(int level, TutorialImplementation tutorial)
        {
            UiLayer(tutorial.gameObject);
            tutorial.transform.localPosition = new Vector3(0, 0, -1);
            return new TutorialsManager.ImplementationPrefabDescription { targetLevel = level, targetPrefab = Prefab(tutorial.gameObject) };
        }

        /// A tutorial step: a panel with its localized text.
        static GameObject TutorialStep(TutorialImplementation tutorial, string name, string textKey)
        {
            var step = New(name, tutorial.transform);
            LocalizedText("Text", step.transform, textKey);
            return step;
        }

        /// The first hidden-object level's tutorial: a hidden button over the first hidden object (the click goes to it),
        /// then a note on the time it gives, closed with Ok.
        static TutorialImplementation HiddenObjectTutorial()
        {
            var tutorial = Add<TutorialImplementation18>("Tutorial18");
            var find = TutorialStep(tutorial, "Find", "tutorial_18_find");
            var button = Button("HiddenButton", find.transform, tutorial, "OnHiddenButtonClick");
            button.transform.localPosition = new Vector3(250, 200, 0);
            var time = TutorialStep(tutorial, "Time", "tutorial_18_time");
            Button("Ok", time.transform, tutorial, "Next");
            return tutorial.Set("tutorials", new List<GameObject> { find, time }).Set("hiddenButton", button.transform).Set("waitOnStep", 0);
        }

        /// Level 31's boost tutorial: a note with a button over the movement speed boost, the size of the boost's button
        /// (ready at once; the click goes on to it and steps on), a step that closes once the boost runs, then a note on
        /// its effect closed with Ok.
        static TutorialImplementation SpeedBoostTutorial()
        {
            var tutorial = Add<TutorialImplementation07>("Tutorial07");
            var boost = TutorialStep(tutorial, "Boost", "tutorial_07_boost");
            var boostButton = Button("BoostButton", boost.transform, tutorial, "OnTutorialButton_Clicked");
            boostButton.transform.localPosition = BoostPosition(1);
            boostButton.gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
            var running = New("Running", tutorial.transform);
            var speed = TutorialStep(tutorial, "Speed", "tutorial_07_speed");
            Button("Ok", speed.transform, tutorial, "Next");
            return tutorial.Set("tutorials", new List<GameObject> { boost, running, speed });
        }

        /// Level 32's gremlin tutorial: a note that leaves the level running; when the gremlin appears an arrow marks it
        /// and a tip over the gremlin's way in (its click goes on to the gremlin, which calls the wizard) leads to the
        /// wizard note, which closes when the gremlin is gone. The tip and arrow belong to the first note.
        static TutorialImplementation GremlinTutorial()
        {
            var tutorial = Add<TutorialImplementation12>("Tutorial12");
            var gremlin = TutorialStep(tutorial, "Gremlin", "tutorial_12_gremlin");
            var wizard = TutorialStep(tutorial, "Wizard", "tutorial_12_wizard");
            var tip = Button("Tip", gremlin.transform, tutorial, "OnTip_clicked");
            LocalizedText("Text", tip.transform, "tutorial_12_tip");
            tip.transform.localPosition = new Vector3(200, 0, 0);
            var arrow = Sprite("Arrow", gremlin.transform, "tutorial_arrow");
            return tutorial.Set("tutorials", new List<GameObject> { gremlin, wizard }).Set("tip", tip.transform).Set("arrow", arrow.transform);
        }

        /// Level 15's market tutorial: a button over the Hall (the click goes to it), then, when the Hall's work is done,
        /// a note closed with Ok.
        static TutorialImplementation HallTutorial()
        {
            var tutorial = Add<TutorialImplementation10>("Tutorial10");
            var hall = TutorialStep(tutorial, "Hall", "tutorial_10_hall");
            Button("HallButton", hall.transform, tutorial, "OnHallBtn_clicked").transform.localPosition = new Vector3(0, -140, 0);
            var done = TutorialStep(tutorial, "Done", "tutorial_10_done");
            Button("Ok", done.transform, tutorial, "Next");
            return tutorial.Set("tutorials", new List<GameObject> { hall, done });
        }

        /// Level 11's queue tutorial: buttons over the two piles and the stone (each click goes on to its object and queues
        /// its work), then a button over the stone that takes it out of the queue again.
        static TutorialImplementation QueueTutorial()
        {
            var tutorial = Add<TutorialImplementation09>("Tutorial09");
            var queue = TutorialStep(tutorial, "Queue", "tutorial_09_queue");
            var piles = new[] { new Vector3(-200, 180, 0), new Vector3(-200, -180, 0), new Vector3(0, 20, 0) };
            for (int i = 0; i < piles.Length; i++)
                Button("Pile" + (i + 1), queue.transform, tutorial, "OnActionQueueButton_Clicked").transform.localPosition = piles[i];
            var cancel = TutorialStep(tutorial, "Cancel", "tutorial_09_cancel");
            Button("Pile", cancel.transform, tutorial, "OnActionDequeuButton_Clicked").transform.localPosition = piles[2];
            return tutorial.Set("tutorials", new List<GameObject> { queue, cancel });
        }

        /// Level 33's obstacle tutorial: a note on the troll closed with Ok (the level plays on), then, when the troll at
        /// (-200, 160) is gone, a note closed with Ok.
        static TutorialImplementation ObstacleTutorial()
        {
            var tutorial = Add<TutorialImplementation11>("Tutorial11");
            var obstacle = TutorialStep(tutorial, "Obstacle", "tutorial_11_obstacle");
            Button("Ok", obstacle.transform, tutorial, "Next");
            var done = TutorialStep(tutorial, "Done", "tutorial_11_done");
            Button("Ok", done.transform, tutorial, "Next");
            return tutorial.Set("tutorials", new List<GameObject> { obstacle, done })
                .Set("targetObstaclesPositions", new List<Vector3> { new Vector3(-200, 160, 0) }).Set("pauseAfterStep", 0);
        }

        /// Level 34's tutorial: a note, then a note on the stone at (0, -180) that lets the level play on until the stone
        /// is gone; the last step, the gremlin tip, shows with an arrow on the gremlin when it appears.
        static TutorialImplementation StoneAndGremlinTutorial()
        {
            var tutorial = Add<TutorialImplementation16>("Tutorial16");
            var steps = new List<GameObject>();
            foreach (string step in new[] { "Intro", "Stone", "GremlinTip" })
            {
                steps.Add(TutorialStep(tutorial, step, "tutorial_16_" + step.ToLower()));
                Button("Ok", steps[steps.Count - 1].transform, tutorial, "Next");
            }
            var arrow = Sprite("Arrow", tutorial.transform, "tutorial_arrow");
            return tutorial.Set("tutorials", steps).Set("arrow", arrow.transform).Set("targetPosition", new Vector2(0, -180));
        }

        /// Level 35's bridge tutorial: a note on the broken bridge closed with Ok (the level plays on), then, when the
        /// bridge is built, a note closed with Ok.
        static TutorialImplementation BridgeTutorial()
        {
            var tutorial = Add<TutorialImplementation02>("Tutorial02");
            var bridge = TutorialStep(tutorial, "Bridge", "tutorial_02_bridge");
            Button("Ok", bridge.transform, tutorial, "Next");
            var done = TutorialStep(tutorial, "Done", "tutorial_02_done");
            Button("Ok", done.transform, tutorial, "Next");
            return tutorial.Set("tutorials", new List<GameObject> { bridge, done }).Set("pauseAfterStep", 0);
        }
    }
}
