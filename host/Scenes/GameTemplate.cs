// The GameTemplate scene, where a level is played.
using UnityEngine.SceneManagement;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterLevelScenes()
        {
        }
    }
}
