// Plain stand-in for 2D Toolkit (sprites and sprite collections), written from the game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One sprite of a collection: its name and the geometry that tk2dFilledSprite reads.</summary>
[Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
    public Vector3[] positions = new Vector3[0];
    public Vector3[] normals = new Vector3[0];
    public Vector4[] tangents = new Vector4[0];
    public Vector2[] uvs = new Vector2[0];
    public int[] indices = new int[0];
    public Material materialInst;
    public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.zero }; // center, size
    public Vector2 texelSize = new Vector2(1f, 1f);

    /// <summary>A blank placeholder: a zero-sized quad carrying only the name.</summary>
    internal static tk2dSpriteDefinition Blank(string name)
    {
        return new tk2dSpriteDefinition
        {
            name = name ?? "",
            positions = new Vector3[4],
            uvs = new Vector2[4],
            indices = new[] { 0, 3, 1, 2, 3, 0 },
        };
    }

    /// <summary>A quad of width x height with its pivot at anchor (offset from the lower left corner).</summary>
    internal static tk2dSpriteDefinition Quad(string name, float width, float height, Vector2 anchor)
    {
        float x0 = -anchor.x, y0 = -anchor.y, x1 = width - anchor.x, y1 = height - anchor.y;
        var def = Blank(name);
        def.positions = new[] { new Vector3(x0, y0, 0f), new Vector3(x1, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f) };
        def.uvs = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        def.untrimmedBoundsData = new[] { new Vector3((x0 + x1) / 2f, (y0 + y1) / 2f, 0f), new Vector3(width, height, 0f) };
        return def;
    }
}

/// <summary>A set of sprite definitions (an atlas). Names that the art lacks get blank placeholders
/// with ids after the real ones, so that a sprite set by such a name keeps it.</summary>
public class tk2dSpriteCollectionData : UnityEngine.Object
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    [NonSerialized] private List<tk2dSpriteDefinition> blanks;

    public int Count { get { return spriteDefinitions == null ? 0 : spriteDefinitions.Length; } }

    public int GetSpriteIdByName(string spriteName, int defaultValue)
    {
        for (int i = 0; i < Count; i++)
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == spriteName) return i;
        return defaultValue;
    }

    internal int BlankId(string spriteName)
    {
        if (blanks == null) blanks = new List<tk2dSpriteDefinition>();
        int i = blanks.FindIndex(d => d.name == spriteName);
        if (i < 0) { blanks.Add(tk2dSpriteDefinition.Blank(spriteName)); i = blanks.Count - 1; }
        return Count + i;
    }

    internal tk2dSpriteDefinition Definition(int id)
    {
        if (id >= 0 && id < Count) return spriteDefinitions[id];
        if (blanks != null && id >= Count && id < Count + blanks.Count) return blanks[id - Count];
        return null;
    }
}

/// <summary>How texture pixels map to world units; CreateFromTexture uses one unit per pixel.</summary>
public class tk2dSpriteCollectionSize
{
}

/// <summary>A sprite: a collection, a sprite id and the sprite name last set, color and scale.</summary>
// src's tk2dRuntime.ISpriteCollectionForceBuild lives in the game assembly, which this one cannot reference;
// its two members (UsesSpriteCollection, ForceBuild) are here as plain public members.
public abstract class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private tk2dSpriteCollectionData collection;
    [SerializeField] private string spriteName;   // the name last set; null = the name of the definition at _spriteId
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private int sortingOrder;
    [NonSerialized] private tk2dSpriteDefinition blank;

    protected tk2dSpriteCollectionData collectionInst;
    [SerializeField] protected int _spriteId;
    [SerializeField] protected Vector3 _scale = new Vector3(1f, 1f, 1f);
    [SerializeField] protected int renderLayer;
    protected Mesh meshColliderMesh;

    protected void Awake()
    {
        if (collectionInst == null) collectionInst = collection;
    }

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; collectionInst = value; }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set { SetSprite(collectionInst, value); }
    }

    /// <summary>The definition shown: the collection's one, or a blank placeholder named as last set. Never null.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            var def = collectionInst != null ? collectionInst.Definition(_spriteId) : null;
            string wanted = spriteName ?? (def != null ? def.name : "");
            if (def != null && def.name == wanted) return def;
            if (blank == null || blank.name != wanted) blank = tk2dSpriteDefinition.Blank(wanted);
            return blank;
        }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; UpdateColors(); }
    }

    public float alpha
    {
        get { return _color.a; }
        set { Color c = _color; c.a = value; color = c; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; UpdateVertices(); }
    }

    public int SortingOrder
    {
        get { return sortingOrder; }
        set { sortingOrder = value; }
    }

    /// <summary>Sets the sprite by name in the current collection; false if the collection has no such sprite
    /// (the name is kept all the same, shown as a blank placeholder).</summary>
    public bool SetSprite(string newSpriteName)
    {
        return SetSprite(collectionInst, newSpriteName);
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string newSpriteName)
    {
        if (newCollection != null) Collection = newCollection;
        int id = collectionInst != null ? collectionInst.GetSpriteIdByName(newSpriteName, -1) : -1;
        if (id >= 0) _spriteId = id;
        spriteName = newSpriteName;
        UpdateGeometry();
        return id >= 0;
    }

    public bool SetSprite(int newSpriteId)
    {
        return SetSprite(collectionInst, newSpriteId);
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        if (newCollection != null) Collection = newCollection;
        _spriteId = newSpriteId;
        var def = collectionInst != null ? collectionInst.Definition(newSpriteId) : null;
        spriteName = def != null ? def.name : null;
        UpdateGeometry();
        return def != null;
    }

    /// <summary>Id of the named sprite in the current collection; a name the art lacks gets a placeholder id,
    /// so SetSprite(GetSpriteIdByName(name)) keeps the name.</summary>
    public int GetSpriteIdByName(string name)
    {
        if (collectionInst == null) return -1;
        int id = collectionInst.GetSpriteIdByName(name, -1);
        return id >= 0 ? id : collectionInst.BlankId(name);
    }

    public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
    {
        return collection == spriteCollection || collectionInst == spriteCollection;
    }

    public virtual void Build() { UpdateGeometry(); }
    public virtual void ForceBuild() { Build(); }
    public virtual void ReshapeBounds(Vector3 dMin, Vector3 dMax) { }
    public void ForceCreateCollider() { CreateCollider(); }

    protected virtual void UpdateGeometry() { }
    protected virtual void UpdateColors() { }
    protected virtual void UpdateVertices() { }
    protected virtual void UpdateMaterial() { }
    protected virtual int GetCurrentVertexCount() { return GetNumVertices(); }

    protected virtual void SetPositions(Vector3[] positions, Vector3[] normals, Vector4[] tangents)
    {
        var def = GeometryDefinition();
        for (int i = 0; i < def.positions.Length && i < positions.Length; i++)
            positions[i] = Vector3.Scale(def.positions[i], _scale);
    }

    protected void SetColors(Color32[] dest)
    {
        var c = new Color32(ToByte(_color.r), ToByte(_color.g), ToByte(_color.b), ToByte(_color.a));
        for (int i = 0; i < dest.Length; i++) dest[i] = c;
    }

    protected int GetNumVertices()
    {
        return GeometryDefinition().positions.Length;
    }

    /// <summary>Fits a BoxCollider on this object to the sprite, when the sprite has a size.</summary>
    protected void CreateCollider()
    {
        Bounds b = GetBounds();
        var box = GetComponent<BoxCollider>();
        if (box != null && (b.size.x > 0f || b.size.y > 0f)) box.size = new Vector3(b.size.x, b.size.y, box.size.z);
    }

    protected static Bounds AdjustedMeshBounds(Bounds bounds, int renderLayer)
    {
        Vector3 c = bounds.center;
        c.z = -renderLayer * 0.01f;
        bounds.center = c;
        return bounds;
    }

    /// <summary>Local bounds of the scaled sprite geometry.</summary>
    public Bounds GetBounds()
    {
        var p = GeometryDefinition().positions;
        if (p.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 min = Vector3.Scale(p[0], _scale), max = min;
        foreach (var v in p)
        {
            Vector3 s = Vector3.Scale(v, _scale);
            min = new Vector3(Mathf.Min(min.x, s.x), Mathf.Min(min.y, s.y), Mathf.Min(min.z, s.z));
            max = new Vector3(Mathf.Max(max.x, s.x), Mathf.Max(max.y, s.y), Mathf.Max(max.z, s.z));
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, int spriteId) where T : tk2dBaseSprite
    {
        T sprite = go.AddComponent<T>();
        sprite.SetSprite(spriteCollection, spriteId);
        return sprite;
    }

    public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName) where T : tk2dBaseSprite
    {
        T sprite = go.AddComponent<T>();
        sprite.SetSprite(spriteCollection, spriteName);
        return sprite;
    }

    /// <summary>A new GameObject with a sprite of its own one-sprite collection cut from the texture region
    /// (one unit per pixel; anchor is the pivot in pixels from the region's lower left corner).</summary>
    public static GameObject CreateFromTexture<T>(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) where T : tk2dBaseSprite
    {
        string name = texture != null ? texture.name : "Sprite";
        var def = tk2dSpriteDefinition.Quad(name, region.width, region.height, anchor);
        var collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { def } };
        collection.name = name;
        var go = new GameObject(name);
        AddComponent<T>(go, collection, 0);
        return go;
    }

    // The definition whose geometry is built: the collection's at _spriteId if any, else the placeholder.
    private tk2dSpriteDefinition GeometryDefinition()
    {
        var def = collectionInst != null ? collectionInst.Definition(_spriteId) : null;
        return def ?? CurrentSprite;
    }

    private static byte ToByte(float f)
    {
        return (byte)Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255);
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A nine-sliced sprite; dimensions is its size in pixels.</summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; UpdateGeometry(); }
    }
}
