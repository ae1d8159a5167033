// Plain stand-in for Unity's Application, PlayerPrefs, Debug, Input, Screen, Cursor, Resources, WWW, AsyncOperation and
// SceneManager, written from the game's callers. The host sets the paths and registers one builder per scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; set; } = "Assets";
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath { get; set; } = ".";
        /// <summary>
        /// This stub always reports LinuxPlayer, while Unity reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; }
        public static bool isQuitting { get; private set; }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        /// <summary>
        /// This stub only logs the URL; Unity opens it with the system's handler, such as the web
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// This stub only sets isQuitting and the program keeps running. Unity closes the player
        /// here, and ignores Quit in the editor.
        /// </summary>
        public static void Quit() { isQuitting = true; }
        /// Starts a new run of the program (the host calls it), as a fresh start of the player would be.
        public static void Reset() { isQuitting = false; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }
        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        /// <summary>
        /// This stub does nothing here because every Set call already rewrites the whole file.
        /// Unity writes modified preferences to disk on Save.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static Action<string> Output = Console.WriteLine;
        public static void Log(object message) { Output(message?.ToString()); }
        public static void LogWarning(object message) { Output("Warning: " + message); }
        public static void LogError(object message) { Output("Error: " + message); }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsDown = new HashSet<int>(), nextDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>(), nextAxes = new Dictionary<string, float>();
        static Input() { EngineLoop.BeforeFrame += NextFrame; }
        static void NextFrame()
        {
            down.Clear(); down.UnionWith(next); next.Clear();
            buttonsDown.Clear(); buttonsDown.UnionWith(nextDown); nextDown.Clear();
            axes.Clear(); foreach (var axis in nextAxes) axes[axis.Key] = axis.Value; nextAxes.Clear();
        }
        /// The host's typed input: a key pressed for the next frame, the mouse, an axis value for the next frame.
        public static void PressKey(KeyCode key) { next.Add(key); }
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && buttons.Add(button)) nextDown.Add(button);
            if (!pressed) buttons.Remove(button);
        }
        public static void SetAxis(string name, float value) { nextAxes[name] = value; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("No touch " + index); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }
        };
        /// <summary>
        /// The new size shows in width and height at once. In Unity the switch takes effect when
        /// the current frame has finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public static class Cursor
    {
        /// <summary>
        /// This stub has an empty body, so the cursor image never changes. Unity swaps the mouse
        /// cursor for the texture at the hotspot.
        /// </summary>
        public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode mode) { }
    }

    public static class Resources
    {
        public static Func<string, Object> Loader;
        /// <summary>
        /// With no Loader set, this stub returns null for every path. Unity loads the asset from
        /// the project's Resources folders and gives null only when it is not found.
        /// </summary>
        public static Object Load(string path) { return Loader?.Invoke(path); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public float progress { get; internal set; }
        public bool isDone { get { return done; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class WWW
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!url.Contains("://")) error = url + " malformed";
            else if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                if (bytes != null) t.LoadImage(bytes);
                return t;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";
        static (string name, AsyncOperation op)? pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// The host registers the code that builds each scene, as the scene file would.
        public static void Register(string name, Action builder) { builders[name] = builder; }

        internal static void Reset() { pending = null; active = ""; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static void LoadScene(string name) { pending = (name, null); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { allowSceneActivation = true };
            pending = (name, op);
            return op;
        }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            var (name, op) = pending.Value;
            if (op != null)
            {
                // Progress here is simulated at 0.3 per frame, not real loading progress as in
                // Unity. Trace: 0.3, 0.6 and 0.9 on the first three Steps after LoadSceneAsync,
                // then the load on the fourth, where progress becomes 1 and done is set. With
                // allowSceneActivation false it stays at 0.9, as Unity's does.
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
                if (!op.allowSceneActivation) return;
            }
            pending = null;
            Load(name);
            if (op != null) { op.progress = 1f; op.done = true; }
        }

        /// Replaces the scene now: destroys what is not kept, builds the named scene, wakes it and fires sceneLoaded.
        public static void Load(string name)
        {
            if (!builders.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            EngineLoop.DestroyScene();
            var before = new HashSet<GameObject>(EngineLoop.objects);
            active = name;
            EngineLoop.BeginBuild();
            try { build(); }
            finally { EngineLoop.EndBuild(EngineLoop.objects.Where(g => !before.Contains(g) && g.transform.parent == null)); }
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
