// Stand-in for the Unity engine, which these machines lack: its objects and components, and the
// host's side (Engine) that the example and the tests drive: frames with the player's input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Component> Live = new();
        internal bool Destroyed;
        public string name;

        public static T FindObjectOfType<T>() where T : Object => Live.OfType<T>().FirstOrDefault();

        // As in the engine, a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.Destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new();

        public GameObject(string name) => this.name = name;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            _components.Add(component);
            Live.Add(component);
            Engine.Call(component, "Awake");
            Engine.Call(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() where T : Component => _components.OfType<T>().FirstOrDefault();
    }

    public class AssetBundle : Object
    {
        // The stand-in reads no bundle format: like the engine with bytes it can't read, it gives null.
        public static AssetBundle LoadFromMemory(byte[] binary) => null;

        public Object[] LoadAllAssets() => new Object[0];
    }

    public static class Input
    {
        public static bool anyKeyDown => Engine.Down.Count > 0;
        public static bool GetKeyDown(KeyCode key) => Engine.Down.Contains(key);
        public static bool GetKey(KeyCode key) => Engine.Down.Contains(key) || Engine.Held.Contains(key);
    }

    /// <summary>
    /// The host's side: input for the next frame, then Frame() runs each live component's Update and
    /// its OnGUI, and Drawn holds a line of text for each thing the frame drew.
    /// </summary>
    public static class Engine
    {
        internal static readonly HashSet<KeyCode> Down = new(), Held = new();
        public static readonly List<string> Drawn = new();
        private static List<string> _clickable = new(), _lastClickable = new();
        private static string _click, _slide, _lastLabel = "";
        private static int _clickIndex, _hits;
        private static float _slideValue;
        private static Rect _window;

        public static void Press(KeyCode key) => Down.Add(key);

        public static void Hold(KeyCode key)
        {
            Down.Add(key);
            Held.Add(key);
        }

        public static void Release(KeyCode key) => Held.Remove(key);

        public static void Drag(Vector2 position, Vector2 delta, int button = 0) => Event.current = new Event
            { type = EventType.MouseDrag, mousePosition = position, delta = delta, button = button };

        public static void MouseUp() => Event.current = new Event { type = EventType.MouseUp };

        /// <summary>
        /// The control drawn with this text reacts as if clicked. Where the last frame drew several,
        /// the last of them takes it, as an open list lies over the button that opened it.
        /// </summary>
        public static void Click(string text)
        {
            _click = text;
            _hits = 0;
            _clickIndex = Math.Max(1, _lastClickable.Count(t => t == text));
        }

        /// <summary>The slider drawn right after a label that starts with name moves to value.</summary>
        public static void Slide(string name, float value)
        {
            _slide = name;
            _slideValue = value;
        }

        public static void Frame()
        {
            Drawn.Clear();
            foreach (var component in Object.Live.ToList()) Call(component, "Update");
            foreach (var component in Object.Live.ToList()) Call(component, "OnGUI");
            Down.Clear();
            _click = _slide = null;
            Event.current = new Event();
            _lastClickable = _clickable;
            _clickable = new List<string>();
        }

        /// <summary>Destroys every object and lets go of all input, as a new start of the game.</summary>
        public static void Reset()
        {
            foreach (var component in Object.Live) component.Destroyed = true;
            Object.Live.Clear();
            Held.Clear();
            Event.current = new Event();
        }

        internal static void Call(Component component, string method) => component.GetType()
            .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(component, null);

        internal static void Draw(string line)
        {
            if (line.StartsWith("label ")) _lastLabel = line.Substring(6);
            Drawn.Add(line);
        }

        internal static bool Hit(string text)
        {
            _clickable.Add(text);
            if (text != _click || ++_hits < _clickIndex) return false;
            _click = null;
            return true;
        }

        internal static float Slider(float value, float left, float right)
        {
            if (_slide != null && _lastLabel.StartsWith(_slide))
            {
                value = Mathf.Clamp(_slideValue, left, right);
                _slide = null;
            }

            Draw($"slider {value}");
            return value;
        }

        internal static Rect Window(Rect rect, GUI.WindowFunction func, int id)
        {
            _window = rect;
            var line = Drawn.Count;
            func(id);
            Drawn.Insert(line, $"window {_window.x},{_window.y} {_window.width}x{_window.height}");
            return _window;
        }

        /// <summary>The strip is in the window's own coordinates, the drag in the screen's.</summary>
        internal static void DragWindow(Rect strip)
        {
            var e = Event.current;
            float x = e.mousePosition.x - _window.x, y = e.mousePosition.y - _window.y;
            if (e.type != EventType.MouseDrag || x < strip.x || x >= strip.xMax || y < strip.y ||
                y >= strip.yMax) return;

            _window.x += e.delta.x;
            _window.y += e.delta.y;
        }
    }
}
