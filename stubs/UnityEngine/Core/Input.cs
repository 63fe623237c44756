// Stands in for the Unity engine (UnityEngine): Input (keys, mouse, touches), KeyCode, Touch. The device state is fed by the
// host through PlayerLoopDriver.PressKey/SetKey/SetMouse/SetTouches; its key events reach OnGUI as Event.current.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42,
        Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47, Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113,
        R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316,
        SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335,
        JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340,
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }
    public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float altitudeAngle { get; set; }
        public float azimuthAngle { get; set; }
        public float radius { get; set; }
        public float radiusVariance { get; set; }
    }

    /// <summary>
    /// The readings are fixed: rates and acceleration are zero, gravity points straight down and
    /// attitude is identity. Setting enabled starts nothing, where Unity reports the device's
    /// sensors.
    /// </summary>
    public class Gyroscope
    {
        public Vector3 rotationRate => Vector3.zero;
        public Vector3 rotationRateUnbiased => Vector3.zero;
        public Vector3 gravity => new Vector3(0, -1, 0);
        public Vector3 userAcceleration => Vector3.zero;
        public Quaternion attitude => Quaternion.identity;
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static readonly Gyroscope s_Gyro = new Gyroscope();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static bool mousePresent => true;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool stylusTouchSupported => false;
        public static bool touchPressureSupported => false;
        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];
        public static Vector3 acceleration => Vector3.zero;
        public static Gyroscope gyro => s_Gyro;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.LandscapeLeft;
        public static string inputString { get; internal set; } = "";
        public static string compositionString => "";
        public static Vector2 compositionCursorPos { get; set; }
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static bool imeIsSelected => false;
        public static bool backButtonLeavesApp { get; set; }
        public static bool compensateSensors { get; set; }
        public static bool anyKey => s_Held.Count > 0;
        public static bool anyKeyDown => s_Down.Count > 0;

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        /// <summary>
        /// A name that KeyFromName cannot map becomes KeyCode.None and reads false, whereas Unity
        /// throws an ArgumentException for an unknown key name.
        /// </summary>
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        static readonly Dictionary<string, KeyCode[]> s_Buttons = new Dictionary<string, KeyCode[]>
        {
            ["Fire1"] = new[] { KeyCode.Mouse0, KeyCode.LeftControl }, ["Fire2"] = new[] { KeyCode.Mouse1, KeyCode.LeftAlt }, ["Fire3"] = new[] { KeyCode.Mouse2, KeyCode.LeftShift },
            ["Jump"] = new[] { KeyCode.Space }, ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter }, ["Cancel"] = new[] { KeyCode.Escape },
        };
        /// <summary>
        /// An unknown button name gives false here, whereas Unity throws an ArgumentException for a
        /// button not set up in the input manager. Only the six names in the table are known.
        /// </summary>
        public static bool GetButton(string buttonName) => s_Buttons.TryGetValue(buttonName, out var k) && k.Any(GetKey);
        public static bool GetButtonDown(string buttonName) => s_Buttons.TryGetValue(buttonName, out var k) && k.Any(GetKeyDown);
        public static bool GetButtonUp(string buttonName) => s_Buttons.TryGetValue(buttonName, out var k) && k.Any(GetKeyUp);
        /// <summary>
        /// There is no smoothing: Unity's GetAxis moves toward the raw value by the axis
        /// sensitivity and gravity each frame, while here it takes the raw value at once.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        /// <summary>
        /// An unknown axis name gives 0 here, where Unity throws an ArgumentException for an axis
        /// not set up in the input manager. Mouse X and Mouse Y also give 0 here.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                case "Mouse ScrollWheel": return mouseScrollDelta.y;
                default: return 0f;
            }
        }
        /// <summary>
        /// This clears the held keys outright, so a key stays up until the host sets it down again.
        /// Unity only makes keys and axes read zero for one frame.
        /// </summary>
        public static void ResetInputAxes() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); }
        public static string[] GetJoystickNames() => new string[0];

        internal static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "enter": case "return": return KeyCode.Return;
                case "esc": case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow;
                case "left ctrl": return KeyCode.LeftControl; case "right ctrl": return KeyCode.RightControl;
                case "left shift": return KeyCode.LeftShift; case "right shift": return KeyCode.RightShift;
                case "left alt": return KeyCode.LeftAlt; case "right alt": return KeyCode.RightAlt;
                case "page up": return KeyCode.PageUp; case "page down": return KeyCode.PageDown;
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.StartsWith("[") && n.EndsWith("]") && n.Length == 3 && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int mb)) return KeyCode.Mouse0 + mb;
            return Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
        }

        // ---- host side ----
        static readonly List<(KeyCode key, bool down, bool once)> s_Pending = new List<(KeyCode, bool, bool)>();
        static readonly List<KeyCode> s_ReleaseNext = new List<KeyCode>();
        internal static void PressOnce(KeyCode k) { lock (s_Pending) s_Pending.Add((k, true, true)); }
        internal static void Set(KeyCode k, bool down) { lock (s_Pending) s_Pending.Add((k, down, false)); }
        internal static void SetTouches(Touch[] t) { s_Touches = t ?? new Touch[0]; }
        internal static void SetInputString(string s) { inputString = s ?? ""; }
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (var k in s_ReleaseNext) if (s_Held.Remove(k)) s_Up.Add(k);
            s_ReleaseNext.Clear();
            lock (s_Pending)
            {
                foreach (var p in s_Pending)
                {
                    if (p.down) { if (s_Held.Add(p.key)) s_Down.Add(p.key); if (p.once) s_ReleaseNext.Add(p.key); }
                    else if (s_Held.Remove(p.key)) s_Up.Add(p.key);
                }
                s_Pending.Clear();
            }
        }
        /// <summary>The frame's key events for OnGUI: a KeyDown for each key gone down, a KeyUp for each gone up.</summary>
        internal static List<Event> KeyEvents()
        {
            var events = s_Down.Where(k => k < KeyCode.Mouse0).Select(k => new Event { type = EventType.KeyDown, keyCode = k }).ToList();
            events.AddRange(s_Up.Where(k => k < KeyCode.Mouse0).Select(k => new Event { type = EventType.KeyUp, keyCode = k }));
            return events;
        }
        internal static void EndFrame() { inputString = ""; mouseScrollDelta = Vector2.zero; }
        internal static void ResetState()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_ReleaseNext.Clear();
            lock (s_Pending) s_Pending.Clear();
            s_Touches = new Touch[0]; mousePosition = Vector3.zero; inputString = "";
        }
    }
}
