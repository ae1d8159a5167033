// The scenes between the menu and the levels: the Loader, the level-select maps, the meta scene and the comics.
using UnityEngine.SceneManagement;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterMapScenes()
        {
        }
    }
}
