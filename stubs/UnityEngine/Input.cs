// Stand-in for UnityEngine.Input, AndroidInput, KeyCode and Touch (engine): the host or a test sets
// which keys, mouse buttons and touches are down; each frame compares them with the frame before
// to tell what went down or up.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace,
        Return,
        Escape,
        Space,
        Pause,
        Menu,
        A,
        C,
        D,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        LeftShift,
        RightShift,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        JoystickButton3,
        JoystickButton8,
        JoystickButton9
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public class Input
    {
        private static HashSet<KeyCode> s_next = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_before = new HashSet<KeyCode>();
        private static bool[] s_mouseNext = new bool[3], s_mouseNow = new bool[3], s_mouseBefore = new bool[3];
        private static Touch[] s_touches = new Touch[0];
        private static string s_typed = "";

        public static string inputString { get; private set; }
        public static Vector3 mousePosition { get; set; }

        public static bool anyKey { get { return s_now.Count > 0 || inputString.Length > 0 || s_mouseNow[0] || s_mouseNow[1] || s_mouseNow[2]; } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

        public static bool GetKey(KeyCode key)
        {
            return s_now.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_now.Contains(key) && !s_before.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_now.Contains(key) && s_before.Contains(key);
        }

        /// <summary>A key by its Unity name, such as "escape" or "joystick button 8".</summary>
        public static bool GetKeyUp(string name)
        {
            return GetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true));
        }

        /// <summary>The virtual axis: "Horizontal" follows the left and right arrows (or A and D).</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal")
            {
                return 0f;
            }
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
        }

        /// <summary>The device's tilt, which the host or a test sets.</summary>
        public static Vector3 acceleration { get; set; }

        public static Gyroscope gyro { get; private set; }

        public static bool GetMouseButton(int button)
        {
            return s_mouseNow[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_mouseNow[button] && !s_mouseBefore[button];
        }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        /// <summary>Host: a key is held from the next frame on, or released.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_next.Add(key);
            }
            else
            {
                s_next.Remove(key);
            }
        }

        /// <summary>Host: a mouse button is held from the next frame on, or released.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            s_mouseNext[button] = down;
        }

        /// <summary>Host: the fingers on the screen from the next frame on.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_touches = touches;
        }

        /// <summary>Host: characters typed during the next frame.</summary>
        public static void Type(string text)
        {
            s_typed += text;
        }

        internal static void Reset()
        {
            s_next.Clear();
            s_now.Clear();
            s_before.Clear();
            s_mouseNext = new bool[3];
            s_mouseNow = new bool[3];
            s_mouseBefore = new bool[3];
            s_touches = new Touch[0];
            s_typed = "";
            inputString = "";
            acceleration = Vector3.zero;
            gyro = new Gyroscope();
            AndroidInput.Reset();
        }

        internal static void BeginFrame()
        {
            s_before = s_now;
            s_now = new HashSet<KeyCode>(s_next);
            s_mouseBefore = s_mouseNow;
            s_mouseNow = (bool[])s_mouseNext.Clone();
            inputString = s_typed;
            s_typed = "";
        }
    }

    /// <summary>The gyroscope's gravity reading, which the host or a test sets.</summary>
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 gravity { get; set; }
    }

    /// <summary>The second touch surface of some Android devices (the Xperia Play's touch pads).</summary>
    public class AndroidInput
    {
        private static Touch[] s_secondary = new Touch[0];

        public static bool secondaryTouchEnabled { get; set; }
        public static int secondaryTouchWidth { get; set; }
        public static int secondaryTouchHeight { get; set; }
        public static int touchCountSecondary { get { return s_secondary.Length; } }

        public static Touch GetSecondaryTouch(int index)
        {
            return s_secondary[index];
        }

        /// <summary>Host: the fingers on the secondary surface.</summary>
        public static void SetSecondaryTouches(params Touch[] touches)
        {
            s_secondary = touches;
        }

        internal static void Reset()
        {
            s_secondary = new Touch[0];
            secondaryTouchEnabled = false;
            secondaryTouchWidth = 0;
            secondaryTouchHeight = 0;
        }
    }
}
