// Stand-in for the Unity engine: input, time, screen and cursor, with setters for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        LeftShift, LeftControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        static float mouseX, mouseY;

        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;

        /// <summary>Horizontal and Vertical are -1, 0 or 1 from the keys; the mouse axes are what the host set.</summary>
        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return Axis(KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow);
                case "Vertical": return Axis(KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow);
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
            }
            // An axis name not in the switch gives 0 here; Unity throws an ArgumentException for
            // an axis that is not set up.
            return 0;
        }
        static float Axis(KeyCode minus1, KeyCode minus2, KeyCode plus1, KeyCode plus2) =>
            (GetKey(plus1) || GetKey(plus2) ? 1 : 0) - (GetKey(minus1) || GetKey(minus2) ? 1 : 0);

        // The host's setters.
        public static void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); releaseAfterFrame.Remove(key); }
        public static void Release(KeyCode key) { held.Remove(key); releaseAfterFrame.Remove(key); }
        /// <summary>Down for the next frame only.</summary>
        public static void Press(KeyCode key) { held.Add(key); down.Add(key); releaseAfterFrame.Add(key); }
        public static void Look(float dx, float dy) { mouseX = dx; mouseY = dy; }
        public static void Scroll(float n) => mouseScrollDelta = new Vector2(0, n);

        internal static void EndFrame()
        {
            down.Clear();
            foreach (KeyCode k in releaseAfterFrame) held.Remove(k);
            releaseAfterFrame.Clear();
            mouseX = mouseY = 0;
            mouseScrollDelta = Vector2.zero;
        }
        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, where Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, whatever the window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }
}
