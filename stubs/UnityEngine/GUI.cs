// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIContent, GUISkin, FontStyle): nothing is
// drawn; a button is pressed only through GUIDevice, and text fields keep their text.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own (not a Unity API): the device side of the immediate-mode GUI. The player loop runs one OnGUI
    /// pass a frame; a click presses the button of that label in the next pass, and Labels holds what the last pass wrote.
    /// </summary>
    public static class GUIDevice
    {
        private static readonly HashSet<string> Clicks = new();
        private static readonly List<string> Drawn = new();

        public static IReadOnlyList<string> Labels => Drawn;

        public static void Click(string label) => Clicks.Add(label);

        internal static bool Press(string label) => Clicks.Remove(label);

        internal static void Draw(string label) => Drawn.Add(label);

        internal static void Pass()
        {
            Drawn.Clear();
            Lifecycle.Broadcast("OnGUI");
            Clicks.Clear();
        }
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Box(Rect position, GUIContent content, GUIStyle style) { }

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) => GUIDevice.Draw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIDevice.Draw(text);

        /// <summary>Pressed when GUIDevice clicked this label before the pass.</summary>
        public static bool Button(string text, params GUILayoutOption[] options) => GUIDevice.Press(text);

        /// <summary>No keyboard reaches the stand-in's GUI: returns the text unchanged.</summary>
        public static string TextField(string text, params GUILayoutOption[] options) => text;

        public static GUILayoutOption Width(float width) => new GUILayoutOption(width);
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption(float width) => Width = width;

        internal float Width { get; }
    }

    public class GUIContent
    {
        public static GUIContent none => new GUIContent("");

        public GUIContent() : this("") { }

        public GUIContent(string text) => this.text = text;

        public string text { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle { wordWrap = false };
        public GUIStyle box { get; set; } = new GUIStyle { padding = new RectOffset(4, 4, 4, 4), margin = new RectOffset(4, 4, 4, 4) };
    }

    public class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            wordWrap = other.wordWrap;
            richText = other.richText;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;

        /// <summary>0 means the default font size.</summary>
        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();

        /// <summary>
        /// Height of the content at this width, from a simple text model: lines 1.2 font sizes tall, characters half a font
        /// size wide, wrapped at the width when wordWrap is on; plus the vertical padding.
        /// </summary>
        public float CalcHeight(GUIContent content, float width)
        {
            var size = fontSize > 0 ? fontSize : 13;
            var charWidth = size * 0.5f;
            var perLine = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal) / charWidth));
            var lines = 0;
            foreach (var line in (content?.text ?? "").Split('\n'))
                lines += wordWrap ? Mathf.Max(1, Mathf.CeilToInt(line.Length / (float)perLine)) : 1;
            return lines * size * 1.2f + padding.vertical;
        }
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }
}
