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
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Only the keys the game reads.
    public enum KeyCode
    {
        Escape = 27,
        M = 109,
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        // Button 0 is down while a finger is.
        public static bool GetMouseButton(int button) { return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase != TouchPhase.Ended; }

        // ---- host setters (stand-in extras) ----

        /// <summary>One finger this frame (touchCount 1); the mouse position and button 0 follow it.</summary>
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            s_Touches = new[] { new Touch { position = position, phase = phase } };
            mousePosition = new Vector3(position.x, position.y, 0f);
        }

        /// <summary>No finger (touchCount 0).</summary>
        public static void ClearTouch() { s_Touches = new Touch[0]; }

        /// <summary>The key goes down this frame and up the next (GetKeyUp).</summary>
        public static void SetKeyDown(KeyCode key) { s_Pressed.Add(key); }

        /// <summary>Called by EngineLoop at the end of each frame.</summary>
        public static void EndFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }
    }
}
