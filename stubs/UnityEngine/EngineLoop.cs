// Plain stand-in for Unity's player loop: lifecycle messages, coroutines, Time and delayed Destroy, stepped by the host
// one fixed frame at a time. Also Instantiate's deep copy of a GameObject tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public static class EngineLoop
    {
        public const float FixedStep = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int suspended;

        /// Errors that messages and coroutines threw, as Unity logs them and goes on.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action BeforeFrame;

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name + args)] = m;
        }

        internal static object Call(Component c, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg ? 1 : 0);
            if (m == null) return null;
            try { return m.Invoke(c, withArg ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static bool Send(Component c, string name, object value)
        {
            bool one = value != null && FindMethod(c.GetType(), name, 1) != null;
            if (!one && FindMethod(c.GetType(), name, 0) == null) return false;
            Call(c, name, value, one);
            return true;
        }

        // ---- lifecycle ----
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void Activate(GameObject root)
        {
            if (suspended > 0) return;
            foreach (GameObject go in Tree(root).ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (!go.activeInHierarchy || b.destroyed) break;
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (b.enabled && !b.enabledCalled && go.activeInHierarchy) Enable(b);
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToArray())
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (b.enabledCalled) Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
                }
        }

        internal static void Enable(Behaviour b) { b.enabledCalled = true; Call(b, "OnEnable"); }
        internal static void Disable(Behaviour b) { b.enabledCalled = false; Call(b, "OnDisable"); }

        /// Runs Awake and OnEnable of every active object created while the scene was being built.
        public static void EndBuild(IEnumerable<GameObject> roots)
        {
            suspended--;
            foreach (GameObject go in roots.ToArray()) Activate(go);
        }
        public static void BeginBuild() { suspended++; }

        /// Marks a GameObject as a prefab asset: it is never in the scene, and Instantiate makes live copies of it.
        public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                // As Unity does, every behaviour of the object gets OnDisable while the others are still on it.
                foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.enabledCalled).ToArray()) Disable(b);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b)
                {
                    if (b.enabledCalled) Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// Destroys every object that is not kept across scene loads.
        public static void DestroyScene()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
            pendingDestroy.RemoveAll(p => p.target.destroyed);
        }

        /// Destroys everything, as quitting does: the scene first, then what was kept across loads.
        public static void DestroyAll()
        {
            DestroyScene();
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
        }

        /// Empties the engine for a fresh start of the program.
        public static void Reset()
        {
            DestroyAll();
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); invokes.Clear(); Errors.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            // Every reset reseeds Random with 0, so runs repeat the same sequence. Unity seeds its
            // generator differently at each startup.
            Random.InitState(0);
            suspended = 0;
            SceneManagement.SceneManager.Reset();
            Application.Reset();
        }

        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g.transform.parent == null && !g.isPrefab).ToArray(); } }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) { c.done = true; coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(c); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                if (y is Coroutine sub && sub.done) continue;
                c.waitFor = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && ready(c)) Advance(c);
        }

        static bool ReadyAfterUpdate(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForFixedUpdate _: return false;
                // A WaitForSeconds resumes only on a frame after the one that yielded, once game
                // time reaches the deadline within 1e-4. Example: WaitForSeconds(0.1) yielded at
                // time 1.0 sets until to 1.1. Frames then run at 1.0333, 1.0667 and 1.1, and the
                // tolerance absorbs float drift, so it resumes on the third, after Update.
                case WaitForSeconds _: return c.frame < Time.frameCount && Time.time >= c.until - 1e-4f;
                case Coroutine sub: return sub.done;
                case AsyncOperation op: return op.isDone;
                default: return c.frame < Time.frameCount;
            }
        }

        internal static void InvokeLater(MonoBehaviour target, string method, float t) { invokes.Add((target, method, Time.time + t)); }

        // ---- the frame ----
        /// Runs one frame of FixedStep seconds: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, Destroy.
        public static void Step()
        {
            BeforeFrame?.Invoke();
            Time.frameCount++;
            // Every frame has the same length here: deltaTime is always FixedStep times timeScale,
            // e.g. 1/30 s at timeScale 1 and 1/60 s at 0.5. maximumDeltaTime has no effect. Unity
            // measures frame time from the real clock and caps it by maximumDeltaTime.
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.time += Time.deltaTime;
            // Real time here is simulated: it advances by one FixedStep per Step, so after 30
            // Steps it reads 1 s however long they took. Unlike Time.time, it ignores timeScale.
            Time.realtimeSinceStartup += FixedStep;
            SceneManagement.SceneManager.ProcessPending();

            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && b.enabledCalled && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, "Start");
                }
            // No FixedUpdate message is sent in this stub. Only coroutines waiting on
            // WaitForFixedUpdate resume, exactly once per frame and before Update. Unity calls
            // FixedUpdate on behaviours and may run zero or several fixed steps in one frame.
            Resume(c => c.waitFor is WaitForFixedUpdate);
            Collider2D.Triggers();
            Collider.Triggers();
            Message("Update");
            Resume(ReadyAfterUpdate);
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method);
            }
            Message("LateUpdate");
            Resume(c => c.waitFor is WaitForEndOfFrame);
            foreach (var p in pendingDestroy.Where(p => p.at <= Time.time + 1e-4f).ToArray())
            {
                pendingDestroy.Remove(p);
                DestroyNow(p.target);
            }
        }

        static void Message(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && b.enabledCalled && !b.destroyed) Call(b, name);
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)CopyObject(original, new Dictionary<object, object>());
            var map = new Dictionary<object, object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            }
            finally { suspended--; }
            Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer };
            go.activeOwn = source.activeOwn;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static bool Stub(Type t) { return t.Assembly == typeof(Object).Assembly || t.Namespace == null && t.Name.StartsWith("tk2d"); }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly) continue;
                    // Fields declared on this stub assembly's types, or on global types whose
                    // names start with tk2d, are copied whether or not Unity would serialize them.
                    // Other fields follow the rules in Serializable.
                    bool serialized = Stub(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && Serializable(f.FieldType);
                    if (!serialized) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        // The field types Unity serializes: plain values, engine structs, object references, arrays and lists of them, [Serializable] classes.
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine"
                || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) list.Add(CopyValue(x, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType && !(v is IEnumerable) && !(v is Delegate))
                return CopyObject(v, map);
            return v;
        }

        static object CopyObject(object v, Dictionary<object, object> map)
        {
            object n = Activator.CreateInstance(v.GetType(), true);
            map[v] = n;
            CopyFields(v, n, v.GetType(), map);
            if (v is Object o) ((Object)n).name = o.name + "(Clone)";
            return n;
        }
    }
}
