// Stands in for 2D Toolkit's UI components tk2dUIScrollableArea (holds its lengths) and
// tk2dUIItem (a clickable item; only added and destroyed by scripts).
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength;
    public float VisibleAreaLength;
}

public class tk2dUIItem : MonoBehaviour
{
}
