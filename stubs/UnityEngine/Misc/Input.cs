// Stand-in for the Unity engine's legacy Input manager (UnityEngine.InputLegacyModule).
//
// The state is set by the host: SetKey / SetButton / SetMouseButton / SetAxis, and the settable
// mousePosition, mousePresent and mouseScrollDelta. As in Unity the app sees input per frame: a change
// made between two frames (or during one) shows from the next frame on, and GetKeyDown/GetKeyUp (and the
// mouse/button variants) are true for exactly that one frame. mouseScrollDelta lasts one frame too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private sealed class Switch
        {
            public bool Pressed;       // state as the host last set it
            public int ChangeFrame = int.MinValue; // first frame that sees the change
            public int DownFrame = int.MinValue, UpFrame = int.MinValue;
            public bool Before;        // state before ChangeFrame
        }

        private static readonly object Gate = new object();
        private static readonly Dictionary<string, Switch> Keys = new Dictionary<string, Switch>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Switch> Buttons = new Dictionary<string, Switch>(StringComparer.Ordinal);
        private static readonly Dictionary<int, Switch> Mouse = new Dictionary<int, Switch>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>(StringComparer.Ordinal);
        private static Vector2 _scroll;
        private static int _scrollFrame = int.MinValue;

        private static int Frame { get { return Time.frameCount; } }

        // ---- host side ----

        /// <summary>Presses or releases a key by its Input Manager name ("space", "joystick button 16"...).</summary>
        public static void SetKey(string name, bool pressed) { lock (Gate) Set(Get(Keys, Norm(name)), pressed); }

        /// <summary>Presses or releases a virtual button of the Input Manager ("Cancel", "Fire1"...).</summary>
        public static void SetButton(string buttonName, bool pressed) { lock (Gate) Set(Get(Buttons, buttonName), pressed); }

        /// <summary>Presses or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
        public static void SetMouseButton(int button, bool pressed) { lock (Gate) Set(Get(Mouse, button), pressed); }

        /// <summary>Sets a virtual axis value (-1..1), returned by GetAxis until changed.</summary>
        public static void SetAxis(string axisName, float value) { lock (Gate) Axes[axisName] = Math.Clamp(value, -1f, 1f); }

        /// <summary>Releases everything and zeroes axes, scroll and position.</summary>
        public static void ResetInputAxes()
        {
            lock (Gate)
            {
                Keys.Clear(); Buttons.Clear(); Mouse.Clear(); Axes.Clear();
                _scroll = new Vector2(0f, 0f);
            }
        }

        /// <summary>The pointer position in screen pixels (host-settable).</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Whether a mouse is connected (host-settable; false on the headset).</summary>
        public static bool mousePresent { get; set; }

        /// <summary>This frame's scroll (host-settable; it applies to the next frame only).</summary>
        public static Vector2 mouseScrollDelta
        {
            get { lock (Gate) return _scrollFrame == Frame ? _scroll : new Vector2(0f, 0f); }
            set { lock (Gate) { _scroll = value; _scrollFrame = Frame + 1; } }
        }

        // ---- app side ----

        public static bool GetKey(string name) { lock (Gate) return Held(Find(Keys, Norm(name))); }
        public static bool GetKeyDown(string name) { lock (Gate) return Down(Find(Keys, Norm(name))); }
        public static bool GetKeyUp(string name) { lock (Gate) return Up(Find(Keys, Norm(name))); }

        public static bool GetButton(string buttonName) { lock (Gate) return Held(Find(Buttons, buttonName)); }
        public static bool GetButtonDown(string buttonName) { lock (Gate) return Down(Find(Buttons, buttonName)); }
        public static bool GetButtonUp(string buttonName) { lock (Gate) return Up(Find(Buttons, buttonName)); }

        public static bool GetMouseButton(int button) { lock (Gate) return Held(Find(Mouse, button)); }
        public static bool GetMouseButtonDown(int button) { lock (Gate) return Down(Find(Mouse, button)); }
        public static bool GetMouseButtonUp(int button) { lock (Gate) return Up(Find(Mouse, button)); }

        public static float GetAxis(string axisName)
        {
            lock (Gate)
            {
                float v;
                return Axes.TryGetValue(axisName, out v) ? v : 0f;
            }
        }

        public static float GetAxisRaw(string axisName)
        {
            var v = GetAxis(axisName);
            return v > 0 ? 1f : v < 0 ? -1f : 0f;
        }

        public static bool anyKey
        {
            get
            {
                lock (Gate)
                {
                    foreach (var s in Keys.Values) if (Held(s)) return true;
                    foreach (var s in Mouse.Values) if (Held(s)) return true;
                    return false;
                }
            }
        }

        // ---- state machine ----

        private static string Norm(string name) { return name == null ? "" : name.Trim(); }

        private static Switch Get<TKey>(Dictionary<TKey, Switch> map, TKey key)
        {
            Switch s;
            if (!map.TryGetValue(key, out s)) map[key] = s = new Switch();
            return s;
        }

        private static Switch Find<TKey>(Dictionary<TKey, Switch> map, TKey key)
        {
            Switch s;
            return map.TryGetValue(key, out s) ? s : null;
        }

        private static void Set(Switch s, bool pressed)
        {
            int next = Frame + 1;
            if (s.ChangeFrame != next) s.Before = Held(s);
            if (pressed && !s.Pressed) s.DownFrame = next;
            if (!pressed && s.Pressed) s.UpFrame = next;
            s.Pressed = pressed;
            s.ChangeFrame = next;
        }

        private static bool Held(Switch s)
        {
            if (s == null) return false;
            if (Frame >= s.ChangeFrame) return s.Pressed;
            return s.Before;
        }

        private static bool Down(Switch s) { return s != null && s.DownFrame == Frame; }
        private static bool Up(Switch s) { return s != null && s.UpFrame == Frame; }
    }
}
