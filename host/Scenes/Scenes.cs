// The scenes that the game loads, each built in code with the objects its scripts need (no scene files).
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            SceneManager.Register("Splash", Splash);
            SceneManager.Register("MainMenu", MainMenu);
            RegisterMapScenes();
            RegisterLevelScenes();
        }
    }
}
