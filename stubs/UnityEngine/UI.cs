// Stand-in for the Unity engine: immediate-mode GUI, GUIText, TextAnchor and UnityEngine.UI.InputField.
// Nothing is drawn; text fields hold what is set.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class GUI
    {
        // No one types into it here, so the text comes back as it was.
        public static string TextArea(Rect position, string text) => text;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
