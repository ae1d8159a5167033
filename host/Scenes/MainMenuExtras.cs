// The MainMenu scene's extras: the music player, the concept art and the strategy guide.
using GnomesGarden.GUI;
using TimeManagerEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void MainMenuExtras(MainMenuManager menu, ExtraWindow extra)
        {
        }
    }
}
