// Stands in for 2D Toolkit's tk2dTextMesh: holds the text and its look as scripts set and read
// them. Nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = new Color(1f, 1f, 1f, 1f);
    public Color color2 = new Color(1f, 1f, 1f, 1f);
    public TextAnchor anchor;
    public int maxChars;
}
