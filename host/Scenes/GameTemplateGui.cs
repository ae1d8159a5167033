// The GameTemplate scene's GUI: the GUI manager with its window manager, the bottom panel (pause), the resources panel,
// the timer with its stars, the task panel and the windows (start, start message, finish, pause, confirm).
using System.Linq;
using elrorel;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        /// The task lines that the panels have, one per task a level may set.
        const int TaskSlots = 6;

        /// <summary>
        /// GameGui must run before GuiLayers, LevelHints and LevelSettings, which look up the
        /// GameGUIManager it creates.
        /// </summary>
        static void GameGui()
        {
            var gui = Add<GameGUIManager>("GameGUI");
            // One window manager is shared by GameGUIManager and the single-window manager, so
            // both work on the same window list.
            var windows = gui.gameObject.AddComponent<wqWindowManager>();
            gui.windowManager = windows;
            gui.gameObject.AddComponent<wqSingleWindowManager>().wndManager = windows;
            Transform root = gui.transform;

            var shadow = Sprite("Shadow", root);
            // The shadow starts hidden.
            shadow.gameObject.SetActive(false);
            var blocker = Cover(New("UIBlocker", root), -15f);
            // The blocker starts inactive.
            blocker.SetActive(false);

            // Each panel's Anim holds its show and hide clips.
            var bottom = Anim("BottomPanel", root, "bottom_panel_show", "bottom_panel_hide");
            // Buttons are wired by method name on the GUI manager.
            Button("PauseButton", bottom.transform, gui, "OpenPausePanel");
            var tutorial = Button("TutorialButton", bottom.transform, gui, "OnChangeTutorialEnabledButton_clicked");
            // The tutorial label is kept so the manager can change its text.
            var tutorialLabel = Text("Label", tutorial.transform);

            var resources = Anim("ResourcesPanel", root, "resource_panel_show", "resource_panel_hide");
            var have = resources.gameObject.AddComponent<ResourcesHavePanel>();
            have.valueFood = Text("Food", resources.transform);
            have.valueWood = Text("Wood", resources.transform);
            have.valueStone = Text("Stone", resources.transform);
            have.valueGem = Text("Gem", resources.transform);
            var coins = Text("Coins", resources.transform);
            // Set returns its target, so the coin text and the updateble flag are set in one
            // chain.
            coins.gameObject.AddComponent<GnomesGarden.GUI.CoinsView>().Set("coinsText", coins).Set("updateble", true);

            var timerAnim = Anim("TimerPanel", root, "timer_panel_show", "timer_panel_hide");
            var timer = timerAnim.gameObject.AddComponent<TimerPanel>();
            timer.levelNumber = Text("Level", timerAnim.transform);
            timer.timeProgressBar = New("TimeProgressBar", timerAnim.transform);
            // The progress bar sits under TimeProgressBar, and its filler under the progress bar.
            timer.timeProgress = Add<tk2dUIProgressBar>("Progress", timer.timeProgressBar.transform);
            timer.timeProgressFiller = Sprite("Filler", timer.timeProgress.transform).gameObject;
            timer.stars = Enumerable.Range(1, 3).Select(i => Sprite("Star" + i, timerAnim.transform, "gamescreen_star").gameObject).ToArray();
            // starsAnims is built from stars in the same order, so starsAnims[i] blinks stars[i].
            timer.starsAnims = timer.stars.Select(s => Anim("Blink", s.transform, "star_blink")).ToArray();
            timer.hideEffect = Particles("StarHideEffect", timerAnim.transform);
            // The star hide effect starts inactive.
            timer.hideEffect.gameObject.SetActive(false);

            var tasks = Add<TasksPanel>("TasksPanel", root);
            // The panel's own transform serves as its task panel.
            tasks.taskPanel = tasks.transform;
            tasks.taskIconsAtlas = new tk2dSpriteCollectionData();
            // The three arrays are sized by TaskSlots, and the loop fills index i of each from the
            // child Task(i+1).
            tasks.tasks = new tk2dTextMesh[TaskSlots];
            tasks.tasksIcons = new tk2dBaseSprite[TaskSlots];
            tasks.tasksEndEffect = new ParticleSystem[TaskSlots];
            for (int i = 0; i < TaskSlots; i++)
            {
                var task = New("Task" + (i + 1), tasks.transform);
                tasks.tasks[i] = Text("Text", task.transform);
                tasks.tasksIcons[i] = Sprite("Icon", task.transform, "gamescreen_icon_quest_off");
                tasks.tasksEndEffect[i] = Particles("EndEffect", task.transform);
            }

            // Private fields of the GUI manager are set by name; timerProgress takes the progress
            // bar's transform, not the bar itself.
            gui.Set("bottomPanelAnim", bottom).Set("resourcesPanelAnim", resources).Set("timerPanelAnim", timerAnim)
                .Set("shadowScene", shadow).Set("uiBlocker", blocker).Set("changeTutorialEnabledButton", tutorial.gameObject)
                .Set("changeTutorialEnabledLabel", tutorialLabel).Set("timerProgress", timer.timeProgress.transform);

            // The windows are added in the order start, start message, finish, pause, confirm.
            windows.windows.Add(StartPanel(root));
            windows.windows.Add(StartMessage(root));
            windows.windows.Add(FinishPanel(root));
            windows.windows.Add(PausePanel(root));
            windows.windows.Add(ConfirmPanel(root));
        }

        /// The GUI in front of the level: its windows stacked, all of it on the UI layer that the UI camera casts first,
        /// but for the blocker, which the level's camera casts (GameGUIManager lifts it to the UI layer while the panels come in).
        static void GuiLayers()
        {
            // FindObjectOfType returns the manager created by GameGui, so GameGui must already
            // have run.
            var gui = Object.FindObjectOfType<GameGUIManager>();
            Stack(gui.windowManager);
            // The whole GUI tree, the blocker included, moves to layer 5 first.
            UiLayer(gui.gameObject);
            // The blocker is reset to layer 0 only after the recursive pass; done earlier, UiLayer
            // would overwrite it.
            gui.transform.Find("UIBlocker").gameObject.layer = 0;
        }

        /// Puts an object and all under it on the UI layer (5).
        static void UiLayer(GameObject go)
        {
            go.layer = 5;
            // The recursion covers children at every depth.
            foreach (Transform child in go.transform) UiLayer(child.gameObject);
        }

        static wqWindowCustomClip StartPanel(Transform parent)
        {
            var wnd = Window<StartPanel>(parent);
            wnd.textTitle = Text("Title", wnd.transform);
            wnd.startLevelText = Text("LevelText", wnd.transform);
            wnd.startPicturesAtlas = new tk2dSpriteCollectionData();
            wnd.startPictureSprite = Sprite("Picture", wnd.transform);
            // One Task child with its Text is made per task slot, six in all.
            wnd.tasks = Enumerable.Range(1, TaskSlots)
                .Select(i => Text("Text", New("Task" + i, wnd.transform).transform)).ToArray();
            Button("Ok", wnd.transform, wnd, "OnButtonOk_Click");
            return wnd;
        }

        static wqWindowCustomClip StartMessage(Transform parent)
        {
            var wnd = Window<StartMessage>(parent);
            wnd.startTextPc = Text("StartText", wnd.transform, "Click the objects on the map to send your workers.").gameObject;
            wnd.startTextMobile = Text("StartTextMobile", wnd.transform, "Tap the objects on the map to send your workers.").gameObject;
            // Only the PC start text is active at first.
            wnd.startTextMobile.SetActive(false);
            Button("Ok", wnd.transform, wnd, "OnButtonOk_Click");
            return wnd;
        }

        static wqWindowCustomClip FinishPanel(Transform parent)
        {
            var wnd = Window<FinishPanel>(parent);
            wnd.buttonGroupNormal = New("Normal", wnd.transform);
            wnd.buttonGroupExpert = New("Expert", wnd.transform);
            // Both button groups wire Continue and Restart to the same handlers.
            foreach (GameObject group in new[] { wnd.buttonGroupNormal, wnd.buttonGroupExpert })
            {
                Button("Continue", group.transform, wnd, "OnButtonContinue_Click");
                Button("Restart", group.transform, wnd, "OnButtonRestart_Click");
            }
            wnd.trophiesGroup = New("Trophies", wnd.transform);
            // No trophy elements are made; the array is empty.
            wnd.trophies = new AchievementElement[0];
            wnd.stars = Enumerable.Range(1, 3).Select(i => Sprite("Star" + i, wnd.transform, "finish_star").gameObject).ToArray();
            // Finish stars start hidden.
            foreach (GameObject star in wnd.stars) star.SetActive(false);
            return wnd;
        }

        static wqWindowCustomClip PausePanel(Transform parent)
        {
            var wnd = Window<PausePanel>(parent);
            // The pause panel's five buttons are each wired by name to their handler on the
            // window.
            Button("Continue", wnd.transform, wnd, "OnButtonContinue_Click");
            Button("Restart", wnd.transform, wnd, "OnButtonRestart_Click");
            Button("Settings", wnd.transform, wnd, "OnButtonSettings_Clicked");
            Button("Map", wnd.transform, wnd, "OnButtonMap_Clicked");
            Button("Menu", wnd.transform, wnd, "OnButtonMenu_Clicked");
            return wnd;
        }
    }
}
