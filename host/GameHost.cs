// Plays Unity's part around the game's scripts: paths, scene builders, the fixed-step frame loop and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    public sealed class GameHost
    {
        readonly string dataFolder, assetsFolder;
        readonly TextWriter output;

        public GameHost(string dataFolder, TextWriter output, string assetsFolder = null)
        {
            this.dataFolder = dataFolder;
            this.output = output;
            this.assetsFolder = assetsFolder ?? AssetsFolder();
        }

        public bool Quit { get { return Application.isQuitting; } }

        public static string DefaultDataFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "time-management-game");
        }

        /// src/Assets of this checkout, found upwards from the program's folder.
        public static string AssetsFolder()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string assets = Path.Combine(dir.FullName, "src", "Assets");
                if (Directory.Exists(Path.Combine(assets, "StreamingAssets"))) return assets;
            }
            throw new DirectoryNotFoundException("src/Assets not found above " + AppContext.BaseDirectory);
        }

        /// A fresh start of the program: the engine is emptied, the game's static state is made anew, the first scene loads.
        public void Start(string scene = "Splash")
        {
            Debug.Output = output.WriteLine;
            EngineLoop.Reset();
            Application.dataPath = assetsFolder;
            Application.persistentDataPath = dataFolder;
            Directory.CreateDirectory(dataFolder);
            Resources.Loader = UnityResources.Load;
            SFB.StandaloneFileBrowser.AnsweredFolder = null;
            typeof(ValviLix.UnityDatabase.UDB).GetField("runtimeUnityDatabase", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Renew(typeof(PlayerProfile), "instance");
            Renew(typeof(Player), "instance");
            Scenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.Load(scene);
            EngineLoop.Step();
        }

        static void Renew(Type type, string field)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(type, true));
        }

        public void Stop()
        {
            EngineLoop.DestroyAll();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++) EngineLoop.Step();
        }

        public void Wait(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / EngineLoop.FixedStep - 1e-3));
        }

        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (command)
                {
                    case "show": output.Write(Show()); return;
                    case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return;
                    case "quit": Application.Quit(); return;
                    case "click": Click(Reach(Find(rest))); break;
                    case "hover": Reach(Find(rest)).GetComponent<tk2dUIItem>().SimulateHoverOver(); break;
                    case "unhover": Find(rest).GetComponent<tk2dUIItem>().SimulateHoverOut(); break;
                    case "type":
                        int cut = rest.IndexOf(' ');
                        Find(cut < 0 ? rest : rest.Substring(0, cut)).GetComponent<tk2dUITextInput>().Text = cut < 0 ? "" : rest.Substring(cut + 1);
                        break;
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                    case "folder": SFB.StandaloneFileBrowser.AnsweredFolder = rest; return;
                    case "drag": Drag(rest.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()); break;
                    case "wheel": Input.SetAxis("Mouse ScrollWheel", float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "press": Reach(Find(rest)).GetComponent<tk2dUIItem>().SimulateDown(); break;
                    case "release": Find(rest).GetComponent<tk2dUIItem>().SimulateRelease(); break;
                    case "level":
                        int level = int.Parse(rest);
                        if (Player.I.levelUnlock[level - 1] != 1) throw new ArgumentException("level " + level + " is locked for this profile");
                        Player.I.CurrentLevel = level;
                        UnityEngine.SceneManagement.SceneManager.LoadScene("GameTemplate");
                        break;
                    case "scroll":
                        int at = rest.LastIndexOf(' ');
                        Find(rest.Substring(0, at)).GetComponent<tk2dUIScrollbar>().SimulateScroll(float.Parse(rest.Substring(at + 1), CultureInfo.InvariantCulture));
                        break;
                    default: output.WriteLine("unknown command: " + command); return;
                }
                Frames(1);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is NullReferenceException || e is KeyNotFoundException)
            {
                output.WriteLine("cannot " + line + ": " + e.Message);
            }
        }

        /// Presses the left mouse button at screen point (x1, y1), moves it to (x2, y2) the next frame and releases it.
        void Drag(float[] p)
        {
            Input.mousePosition = new Vector3(p[0], p[1], 0);
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.mousePosition = new Vector3(p[2], p[3], 0);
            Frames(1);
            Input.SetMouseButton(0, false);
        }

        static void Click(GameObject go)
        {
            var item = go.GetComponent<tk2dUIItem>();
            if (item != null) { item.SimulateClick(); return; }
            var button = go.GetComponent<UnityEngine.UI.Button>();
            if (button != null && button.interactable && button.isActiveAndEnabled && button.image != null && button.image.raycastTarget) { button.onClick.Invoke(); return; }
            throw new ArgumentException(go.name + (button != null ? " takes no click" : " has nothing to click"));
        }

        /// The object itself when the pointer can reach it: shown, a collider switched on (if it has any), and no window, panel
        /// or blocker in front of it.
        static GameObject Reach(GameObject go)
        {
            if (!go.activeInHierarchy) throw new ArgumentException("not shown");
            var colliders = go.GetComponents<Collider>();
            if (colliders.Length > 0 && colliders.All(c => !c.enabled)) throw new ArgumentException("its collider is switched off");
            var front = tk2dUIManager.InFrontOf(go);
            if (front != null) throw new ArgumentException("behind " + front.name);
            return go;
        }

        static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// A GameObject by its path from a root ("MainMenu/Buttons/Play"), by the end of its path, or by a unique name;
        /// active objects come first.
        public GameObject Find(string path)
        {
            var all = new List<GameObject>();
            foreach (GameObject root in EngineLoop.Roots) Collect(root, all);
            var found = all.Where(g => { string p = PathOf(g); return p == path || p.EndsWith("/" + path); })
                .OrderBy(g => g.activeInHierarchy ? 0 : 1).ToList();
            if (found.Count == 0) throw new KeyNotFoundException("no object " + path);
            if (found.Count > 1 && found[1].activeInHierarchy) throw new ArgumentException("several objects are " + path);
            return found[0];
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform) Collect(child.gameObject, all);
        }

        /// The "screen": the active objects of the scene with their texts, sprites and states.
        public string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " at " +
                Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
            foreach (GameObject root in EngineLoop.Roots) Show(root, 0, sb);
            return sb.ToString();
        }

        static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponents<Component>())
            {
                string state = Describe(c);
                if (state != null) sb.Append("  ").Append(state);
            }
            sb.AppendLine();
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                case tk2dTextMesh t: return "text \"" + t.text + "\"";
                case TimeManagerEngine.tk2dFilledSprite f: return "sprite " + f.CurrentSprite?.name + " fill " + f.fillValue.ToString("0.00", CultureInfo.InvariantCulture);
                case tk2dBaseSprite s: return "sprite " + (s.CurrentSprite?.name ?? "-") + (s.GetComponent<Renderer>() is Renderer r && !r.enabled ? " (hidden)" : "");
                case tk2dSpriteButton b: return "button " + b.ButtonState;
                case TimeManagerEngine.MPCbutton m: return "[MPCbutton] " + m.ButtonState;
                case tk2dUIToggleButton t: return "toggle " + (t.IsOn ? "on" : "off");
                case tk2dUIProgressBar p: return "progress " + p.Value.ToString("0.00", CultureInfo.InvariantCulture);
                case tk2dUIScrollbar s: return "scrollbar " + s.Value.ToString("0.00", CultureInfo.InvariantCulture);
                case tk2dUITextInput i: return "input \"" + i.Text + "\"";
                case UnityEngine.UI.Text t: return "text \"" + t.text + "\"";
                case tk2dCamera k: return "at " + k.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " +
                    k.transform.position.y.ToString("0.0", CultureInfo.InvariantCulture) + " zoom " + k.ZoomFactor.ToString("0.00", CultureInfo.InvariantCulture);
                case AudioSource a: return a.isPlaying ? "playing " + a.clip?.name + " at " + a.volume.ToString("0.00", CultureInfo.InvariantCulture) : null;
                case Behaviour b when b.GetType().Assembly == typeof(Player).Assembly:
                    return "[" + b.GetType().Name + (b.enabled ? "" : " off") + "]";
                default: return null;
            }
        }
    }
}
