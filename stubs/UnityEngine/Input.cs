// Stand-in for the Unity engine: Input (values the host sets), Touch, TouchPhase, KeyCode, TouchScreenKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // What the scripts read is what the host (player/ or a test) set between frames through the
    // host API at the bottom. A press or release set between two frames is reported by
    // GetMouseButtonDown/Up and GetKeyDown/Up during the next frame only.
    public static class Input
    {
        class State { public bool held; public int changedAt; public int seenAt = int.MinValue; }

        static readonly Dictionary<object, State> states = new Dictionary<object, State>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];

        public static bool GetMouseButton(int button) => Held(button);
        public static bool GetMouseButtonDown(int button) => Edge(button, true);
        public static bool GetMouseButtonUp(int button) => Edge(button, false);

        public static bool GetKey(KeyCode key) => Held(key);
        public static bool GetKey(string name) => Held(KeyFromName(name));
        public static bool GetKeyDown(KeyCode key) => Edge(key, true);
        public static bool GetKeyDown(string name) => Edge(KeyFromName(name), true);
        public static bool GetKeyUp(KeyCode key) => Edge(key, false);
        public static bool GetKeyUp(string name) => Edge(KeyFromName(name), false);

        // Virtual buttons and axes by name ("Up", "Mouse ScrollWheel"...); unset ones are released / 0.
        public static bool GetButton(string name) => Held("button:" + name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;

        static bool Held(object key) => states.TryGetValue(key, out State s) && s.held;

        static bool Edge(object key, bool down)
        {
            if (!states.TryGetValue(key, out State s) || s.held != down) return false;
            if (s.seenAt == int.MinValue && Time.frameCount <= s.changedAt + 1) s.seenAt = Time.frameCount;
            return s.seenAt == Time.frameCount;
        }

        static KeyCode KeyFromName(string name)
        {
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static void Set(object key, bool pressed)
        {
            if (!states.TryGetValue(key, out State s)) states[key] = s = new State();
            if (s.held == pressed) return;
            s.held = pressed;
            s.changedAt = Time.frameCount;
            s.seenAt = int.MinValue;
        }

        // ---- Host API (not Unity's) ----

        // Moves the mouse and presses or releases its left button.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            Set(0, pressed);
        }

        public static void SetMouseButton(int button, bool pressed) => Set(button, pressed);
        public static void SetKey(KeyCode key, bool pressed) => Set(key, pressed);
        public static void SetButton(string name, bool pressed) => Set("button:" + name, pressed);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetTouches(params Touch[] current) => touchList = current ?? new Touch[0];

        // Releases everything and forgets the object pressed for mouse messages (tests).
        public static void Reset()
        {
            states.Clear();
            axes.Clear();
            touchList = new Touch[0];
            mousePosition = new Vector3(0f, 0f, 0f);
            SendMouseEvents.Reset();
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public enum TouchScreenKeyboardType { Default }

    // No on-screen keyboard here: the host types into the last opened one and marks it done.
    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool done { get; set; }

        // Host API (not Unity's): the keyboard the game opened last.
        public static TouchScreenKeyboard lastOpened { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            return lastOpened = new TouchScreenKeyboard { text = text ?? "" };
        }
    }
}
