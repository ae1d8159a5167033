// The GameTemplate scene's hints window: the strategy guide's LevelHit, opened at the level being played by the bottom
// panel's hints button (GameGUIManager.ShowHints) and closed by its Close (CloseHints); and the settings window (with
// its credits tab) that the pause panel's Settings opens, the menu's own.
using GnomesGarden.Utils;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void LevelHints()
        {
            var gui = Object.FindObjectOfType<GameGUIManager>();
            var hints = StrategyGuide(gui.transform, gui, "CloseHints");
            hints.name = "Hints";
            hints.Set("cameraHandler", Object.FindObjectOfType<CameraHandler>());
            Button("HintsButton", gui.transform.Find("BottomPanel"), gui, "ShowHints");
            gui.Set("levelHit", hints);
        }

        static void LevelSettings()
        {
            var gui = Object.FindObjectOfType<GameGUIManager>();
            var settings = (SettingsPanel)SettingsPanel(gui.transform);
            gui.windowManager.windows.Add(settings);
            gui.windowManager.windows.Add(settings.creditsWindow.GetComponent<CreditsPanel>());
        }
    }
}
