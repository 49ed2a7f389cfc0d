// Stand-in for the Unity engine: Input (touches, keys and mouse as set by the host through the stand-in setters).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static Vector2 s_LastTouch;
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static bool s_Mouse, s_MouseDown, s_MouseUp;

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool anyKey { get { return s_Held.Count > 0 || s_Mouse; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown; } }

        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        // ---- host setters (stand-in extras) ----

        /// <summary>One finger this frame (touchCount 1); the mouse position and button 0 follow it.</summary>
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            Touch t = new Touch();
            t.fingerId = 0;
            t.position = position;
            t.deltaPosition = phase == TouchPhase.Began ? Vector2.zero : position - s_LastTouch;
            t.deltaTime = Time.unscaledDeltaTime;
            t.tapCount = 1;
            t.phase = phase;
            s_Touches = new[] { t };
            s_LastTouch = position;
            mousePosition = new Vector3(position.x, position.y, 0f);
            bool down = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
            if (phase == TouchPhase.Began) s_MouseDown = true;
            if (!down && s_Mouse) s_MouseUp = true;
            s_Mouse = down;
        }

        /// <summary>No finger (touchCount 0).</summary>
        public static void ClearTouch()
        {
            s_Touches = new Touch[0];
            if (s_Mouse) s_MouseUp = true;
            s_Mouse = false;
        }

        /// <summary>The key goes down this frame (GetKeyDown and GetKey true) and up the next (GetKeyUp).</summary>
        public static void SetKeyDown(KeyCode key)
        {
            s_Down.Add(key);
            s_Held.Add(key);
        }

        /// <summary>Called by EngineLoop at the end of each frame.</summary>
        public static void EndFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Held);
            s_Held.Clear();
            s_Down.Clear();
            s_MouseDown = false;
            s_MouseUp = false;
        }
    }
}
