// Stand-in for the Unity engine: Input (keys, mouse, joysticks and the first pad's stick fed by EngineHost.PressKey,
// SetMousePosition, ConnectJoysticks and MoveStick), Cursor, Event, GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> sUp = new HashSet<KeyCode>();
        private static readonly List<KeyCode> sQueued = new List<KeyCode>();
        private static readonly HashSet<KeyCode> sReleaseNext = new HashSet<KeyCode>();
        internal static Vector3 sMousePosition;
        internal static string[] sJoystickNames = new string[0];
        private static Vector2 sStick;
        private static Vector2 sStickQueued;

        public static Vector3 mousePosition => sMousePosition;
        /// <summary>
        /// Always zero in this stub, unlike Unity, which reports the wheel movement of the current
        /// frame.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool mousePresent => true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        /// The characters typed this frame, as Unity gives them: letters (upper case while a Shift key is held), digits,
        /// space, and '\b' for Backspace, in the order the keys were pressed.
        public static string inputString { get; private set; } = string.Empty;
        public static bool anyKey => sHeld.Count > 0;
        public static bool anyKeyDown => sDown.Count > 0;

        public static bool GetKey(KeyCode key) => sHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => sDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => sUp.Contains(key);
        public static bool GetKey(string name) => TryKey(name, out KeyCode k) && GetKey(k);
        public static bool GetKeyDown(string name) => TryKey(name, out KeyCode k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => TryKey(name, out KeyCode k) && GetKeyUp(k);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// A name that is not a key gives false here, unlike Unity, where the string overloads of
        /// GetKey throw an ArgumentException.
        /// </summary>
        private static bool TryKey(string aName, out KeyCode aKey)
        {
            // Unity's key names: "a", "up", "return", "escape", "space"...
            string lName = aName.Trim().ToLowerInvariant();
            switch (lName)
            {
                case "up": aKey = KeyCode.UpArrow; return true;
                case "down": aKey = KeyCode.DownArrow; return true;
                case "left": aKey = KeyCode.LeftArrow; return true;
                case "right": aKey = KeyCode.RightArrow; return true;
                case "enter": aKey = KeyCode.KeypadEnter; return true;
            }
            return Enum.TryParse(lName.Replace(" ", string.Empty), true, out aKey);
        }

        // "Horizontal" and "Vertical" read the first pad's stick (0 without a pad; keys are read through GetKey*); other
        // axes read 0 and virtual buttons are up.
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        /// <summary>
        /// An axis name that is not set up gives 0 here, unlike Unity, which throws an
        /// ArgumentException; GetAxis also gets none of Unity's smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            if (sJoystickNames.Length == 0) return 0f;
            return axisName == "Horizontal" ? sStick.x : axisName == "Vertical" ? sStick.y : 0f;
        }
        /// <summary>
        /// Virtual buttons are always up here, whereas Unity reads them from the Input Manager and
        /// throws for a name it does not know.
        /// </summary>
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static string[] GetJoystickNames() => (string[])sJoystickNames.Clone();

        /// A key; a button of one joystick (JoystickNButtonM) is also that button of any joystick (JoystickButtonM).
        internal static void Press(KeyCode aKey)
        {
            sQueued.Add(aKey);
            if (aKey >= KeyCode.Joystick1Button0 && aKey <= KeyCode.Joystick8Button19) sQueued.Add(KeyCode.JoystickButton0 + (aKey - KeyCode.Joystick1Button0) % 20);
        }

        /// The first pad's stick, pushed for the next frame only.
        internal static void MoveStick(Vector2 aStick) => sStickQueued = aStick;

        internal static void BeginFrame()
        {
            sDown.Clear();
            sUp.Clear();
            foreach (KeyCode k in sReleaseNext) { sHeld.Remove(k); sUp.Add(k); }
            sReleaseNext.Clear();
            foreach (KeyCode k in sQueued) { sHeld.Add(k); sDown.Add(k); sReleaseNext.Add(k); }
            bool lShift = sHeld.Contains(KeyCode.LeftShift) || sHeld.Contains(KeyCode.RightShift);
            string lTyped = string.Empty;
            foreach (KeyCode k in sQueued)
            {
                if (k >= KeyCode.A && k <= KeyCode.Z) lTyped += lShift ? char.ToUpperInvariant((char)k) : (char)k;
                else if ((k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) || k == KeyCode.Space || k == KeyCode.Backspace) lTyped += (char)k;
            }
            inputString = lTyped;
            sQueued.Clear();
            sStick = sStickQueued;
            sStickQueued = Vector2.zero;
        }

        internal static void Reset()
        {
            sHeld.Clear(); sDown.Clear(); sUp.Clear(); sQueued.Clear(); sReleaseNext.Clear();
            inputString = string.Empty;
            sMousePosition = Vector3.zero;
            sJoystickNames = new string[0];
            sStick = sStickQueued = Vector2.zero;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public sealed class Event
    {
        internal static bool sInGUI;
        private static readonly Event sCurrent = new Event();

        /// The event being handled by OnGUI (null outside OnGUI, as in Unity).
        public static Event current => sInGUI ? sCurrent : null;
        /// <summary>
        /// Every event reports Repaint here, unlike Unity, where OnGUI also receives Layout, mouse
        /// and key events.
        /// </summary>
        public EventType type => EventType.Repaint;
        public Vector2 mousePosition => new Vector2(Input.sMousePosition.x, Screen.height - Input.sMousePosition.y);
        public KeyCode keyCode => KeyCode.None;
        public bool isMouse => false;
        public bool isKey => false;
        public void Use() { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
    }
}
