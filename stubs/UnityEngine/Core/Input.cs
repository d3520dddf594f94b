// Stand-in for UnityEngine.Input: the host sets named axes, buttons, keys and the mouse; Down/Up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, F12 = 293 }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<object, bool> held = new Dictionary<object, bool>();
        static readonly HashSet<object> down = new HashSet<object>(), up = new HashSet<object>();

        public static Vector3 mousePosition { get; private set; }

        // Host side.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetButton(string buttonName, bool pressed) => Set(buttonName, pressed);
        public static void SetKey(KeyCode key, bool pressed) => Set(key, pressed);
        public static void SetMouseButton(int button, bool pressed) => Set(button, pressed);
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        static void Set(object control, bool pressed)
        {
            if (Held(control) == pressed) return;
            held[control] = pressed;
            (pressed ? down : up).Add(control);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Clear() { axes.Clear(); held.Clear(); EndFrame(); mousePosition = Vector3.zero; }

        static bool Held(object control) => held.TryGetValue(control, out var h) && h;
        /// <summary>
        /// An axis that was never set reads 0 here, and a set value comes back unchanged, unlike
        /// Unity, which throws ArgumentException for an axis missing from the Input Manager and
        /// smooths keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetButton(string buttonName) => Held(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => Held(button);
    }
}
