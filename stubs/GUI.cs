// Stand-in for the Unity engine's immediate-mode GUI, which these machines lack. Nothing is
// rendered: each control adds a line to Engine.Drawn and answers the input that Engine was given.
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>Setting xMin or yMin keeps xMax or yMax where it is, and the other way round.</summary>
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin
        {
            get => x;
            set
            {
                width += x - value;
                x = value;
            }
        }

        public float yMin
        {
            get => y;
            set
            {
                height += y - value;
                y = value;
            }
        }

        public float xMax
        {
            get => x + width;
            set => width = value - x;
        }

        public float yMax
        {
            get => y + height;
            set => height = value - y;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// Members here are numbered from 0 in this order, unlike Unity's KeyCode, whose values follow
    /// character codes (A is 97), so a key stored as a number names a different key under each.
    /// </summary>
    public enum KeyCode
    {
        None, Tab, Return, Escape, Space, Insert, Delete, Home, End, LeftShift, LeftControl, LeftAlt,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public enum EventType
    {
        Repaint, MouseDrag, MouseUp
    }

    public class Event
    {
        public static Event current { get; internal set; } = new();
        public EventType type;
        public Vector2 mousePosition, delta;
        public int button;
    }

    public class RectOffset
    {
        public int left;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) => this.text = text;
    }

    public class GUILayoutOption
    {
    }

    public class GUIStyle
    {
        public static GUIStyle none { get; } = new();
        public string name = "";
        public RectOffset padding = new();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            padding = new RectOffset { left = other.padding.left };
        }

        /// <summary>
        /// Each line of text counts as 20 pixels whatever the style or width, unlike Unity, which
        /// measures the text with the style's font and wraps it to the width.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) => 20 * content.text.Split('\n').Length;

        public static implicit operator GUIStyle(string name) => GUI.skin.GetStyle(name);
    }

    public class GUISkin : Object
    {
        public GUIStyle window = new(), label = new(), button = new(), toggle = new(), box = new(),
            verticalScrollbar = new(), horizontalSlider = new(), horizontalSliderThumb = new();

        public GUIStyle[] customStyles = new GUIStyle[0];

        // Like the engine, a name the skin lacks still gives a usable style.
        public GUIStyle GetStyle(string styleName) =>
            customStyles.FirstOrDefault(s => s.name == styleName) ?? new GUIStyle { name = styleName };
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new() { name = "Default" };

        public static void DragWindow(Rect position) => Engine.DragWindow(position);

        public static bool Button(Rect position, string text) => GUILayout.Button(text, skin.button);

        public static void Box(Rect position, string text, GUIStyle style) => Engine.Draw($"box {text}".TrimEnd());

        /// <summary>
        /// Gives the scroll position back unchanged, unlike Unity, which moves it with the scroll
        /// bar and wheel, so nothing scrolls here; the GUILayout overloads below do the same.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect,
            bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar,
            GUIStyle verticalScrollbar) => scrollPosition;

        public static void EndScrollView()
        {
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            Engine.Draw("grid " + string.Join(" | ", texts));
            for (var i = 0; i < texts.Length; i++)
                if (Engine.Hit(texts[i]))
                    return i;
            return selected;
        }
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style) =>
            Engine.Window(screenRect, func, id);

        public static void Label(string text) => Engine.Draw("label " + text);

        public static void Label(string text, GUIStyle style) => Label(text);

        public static bool Button(string text) => Button(text, GUI.skin.button);

        public static bool Button(string text, GUIStyle style)
        {
            Engine.Draw(style.padding.left == 0 ? $"button {text}" : $"button {text} (padding {style.padding.left})");
            return Engine.Hit(text);
        }

        public static bool Toggle(bool value, string text, GUIStyle style)
        {
            Engine.Draw($"toggle {text}: {value}");
            return Engine.Hit(text) ? !value : value;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider,
            GUIStyle thumb) => Engine.Slider(value, leftValue, rightValue);

        public static void Space(float pixels)
        {
        }

        public static GUILayoutOption Width(float width) => new();

        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal,
            bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background,
            params GUILayoutOption[] options) => scrollPosition;

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) => scrollPosition;

        public static void EndScrollView()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    public static class GUILayoutUtility
    {
        /// <summary>
        /// A 150-wide rect at the origin, unlike Unity, which reserves the next free space in the
        /// current layout group.
        /// </summary>
        public static Rect GetRect(GUIContent content, GUIStyle style) =>
            new(0, 0, 150, style.CalcHeight(content, 150));
    }
}
