// The MainMenu scene's settings, credits and achievements windows.
using elrorel;
using TimeManagerEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void MainMenuSettings(MainMenuManager menu, wqWindowManager windows)
        {
        }
    }
}
