// Plain stand-in for 2D Toolkit (text mesh), written from the game's callers.
using UnityEngine;

/// <summary>A text label: keeps its text and color; Commit() is when the real one rebuilds its mesh.</summary>
public class tk2dTextMesh : MonoBehaviour
{
    private const float CharWidth = 10f, LineHeight = 20f;   // plain estimate, in world units

    [SerializeField] private string _text = "";
    [SerializeField] private Color _color = Color.white;

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public void Commit()
    {
    }

    /// <summary>Bounds of the string as it would be laid out: longest line x line count, centred on the origin.</summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        string[] lines = (str ?? "").Split('\n');
        int longest = 0;
        foreach (string line in lines) if (line.Length > longest) longest = line.Length;
        return new Bounds(Vector3.zero, new Vector3(longest * CharWidth, lines.Length * LineHeight, 0f));
    }
}
