// Plain stand-in for part of the Unity engine API (Mesh, Material, Texture, Texture2D, RenderTexture, Sprite, Graphics, Renderer, MeshRenderer, MeshFilter, LineRenderer, Collider, BoxCollider, MeshCollider, Collider2D, Camera, RaycastHit, Physics), written from the game's callers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int vertexCount => vertices.Length;
        public bool dynamic { get; private set; }

        public void MarkDynamic() { dynamic = true; }
        public void Clear()
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
            uv = new Vector2[0]; colors32 = new Color32[0]; triangles = new int[0];
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Takes the size from a PNG header (IHDR is the first chunk); other data keeps the current size.
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24) return true;
            for (int i = 0; i < sig.Length; i++) if (data[i] != sig[i]) return true;
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return true;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] d, int at) => (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
    }

    public sealed class RenderTexture : Texture
    {
        public int depth { get; set; }
        bool created;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public bool Create() { created = true; return true; }
        public bool IsCreated() => created;
        public void Release() { created = false; }
    }

    public sealed class Sprite : Object { }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material shared;
        bool own;

        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
        // Like Unity: the first read of .material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!own) { shared = shared == null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" }; own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        protected virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);

        // World bounds: the local box scaled by the transform's world scale around its position (no rotation, a 2D game).
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 s = transform.lossyScale;
                var abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(local.center, s), Vector3.Scale(local.size, abs));
            }
        }

        /// A trigger: each frame the scripts on its object get OnTriggerEnter(other) when another enabled collider's bounds start
        /// to overlap its own in x and y (the game is 2D, as for rays), and OnTriggerExit(other) when they stop.
        public bool isTrigger { get; set; }
        readonly List<Collider> inside = new List<Collider>();

        internal static void Triggers()
        {
            var all = FindObjectsOfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            foreach (Collider t in all.Where(c => c.isTrigger))
            {
                t.inside.RemoveAll(o => !all.Contains(o));
                Bounds a = t.bounds;
                foreach (Collider o in all)
                {
                    if (o == t) continue;
                    Bounds b = o.bounds;
                    bool now = a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y, before = t.inside.Contains(o);
                    if (now && !before) { t.inside.Add(o); t.gameObject.SendMessage("OnTriggerEnter", o, SendMessageOptions.DontRequireReceiver); }
                    else if (!now && before) { t.inside.Remove(o); t.gameObject.SendMessage("OnTriggerExit", o, SendMessageOptions.DontRequireReceiver); }
                }
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        protected override Bounds LocalBounds => new Bounds(center, size);
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;
        bool meshSet;
        // Unless set, the mesh is the one of the object's MeshFilter (Unity assigns it when the collider is added).
        public Mesh sharedMesh
        {
            get { if (meshSet) return mesh; var f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; }
            set { mesh = value; meshSet = true; }
        }
        protected override Bounds LocalBounds { get { Mesh m = sharedMesh; return m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
    }

    /// A 2D collider: a box of `size` around its object in x and y. Each frame the scripts on a collider's object
    /// get OnTriggerEnter2D(other) when another enabled collider's box starts to overlap it.
    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        readonly List<Collider2D> touching = new List<Collider2D>();

        bool Overlaps(Collider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            return Mathf.Abs(a.x - b.x) * 2f < size.x + o.size.x && Mathf.Abs(a.y - b.y) * 2f < size.y + o.size.y;
        }

        internal static void Triggers()
        {
            var all = FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            foreach (Collider2D c in all)
                foreach (Collider2D o in all)
                {
                    if (o == c) continue;
                    bool now = c.Overlaps(o), before = c.touching.Contains(o);
                    if (now && !before) { c.touching.Add(o); c.gameObject.SendMessage("OnTriggerEnter2D", o, SendMessageOptions.DontRequireReceiver); }
                    else if (!now && before) c.touching.Remove(o);
                }
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // Headless: there is no image to draw into targetTexture.
        public void Render() { }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        // Orthographic camera looking along +z: the viewport spans 2*orthographicSize in height, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            float h = 2f * orthographicSize, w = h * pixelWidth / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + p.z);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        // The game is 2D and its rays run along z: a ray hits every enabled, active collider whose bounds hold the origin's x/y.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                if (origin.x >= lo.x && origin.x <= hi.x && origin.y >= lo.y && origin.y <= hi.y) hits.Add(new RaycastHit { collider = c });
            }
            return hits.ToArray();
        }
    }
}
