// Stand-in for the Unity engine (not Unity's code): keyboard input, fed by the host through
// Engine.SetKey, with Unity's default axes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, LeftAlt,
        A, D, N, P, R, T, X,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Keypad1, Keypad2, Keypad3, Keypad4,
        Joystick1Button3
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> next = new HashSet<KeyCode>();

        /// <summary>
        /// Each axis: the keys that push it positive, then those that push it negative.
        /// </summary>
        static readonly Dictionary<string, KeyCode[][]> axes = new Dictionary<string, KeyCode[][]>
        {
            { "Horizontal", new[] { new[] { KeyCode.RightArrow, KeyCode.D }, new[] { KeyCode.LeftArrow, KeyCode.A } } },
            { "Jump", new[] { new[] { KeyCode.Space }, new KeyCode[0] } },
            { "Fire1", new[] { new[] { KeyCode.LeftControl }, new KeyCode[0] } },
            { "Fire2", new[] { new[] { KeyCode.LeftAlt }, new KeyCode[0] } },
        };

        internal static void Set(KeyCode key, bool down)
        {
            if (down)
            {
                next.Add(key);
            }
            else
            {
                next.Remove(key);
            }
        }

        internal static void NextFrame()
        {
            before = held;
            held = new HashSet<KeyCode>(next);
        }

        internal static void Clear()
        {
            next.Clear();
            held.Clear();
            before.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !before.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && before.Contains(key);
        }

        /// <summary>
        /// By Unity's lower-case key name, such as "escape".
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            // Names with spaces, such as "left ctrl", don't parse here and give false, where Unity
            // throws for an unknown key name.
            return Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
        }

        public static bool anyKeyDown
        {
            get { return held.Any(GetKeyDown); }
        }

        static KeyCode[][] Axis(string axisName)
        {
            if (!axes.TryGetValue(axisName, out var keys))
            {
                // "Vertical", which Unity's default input settings define, throws here.
                throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
            return keys;
        }

        public static float GetAxisRaw(string axisName)
        {
            var keys = Axis(axisName);
            return (keys[0].Any(GetKey) ? 1 : 0) - (keys[1].Any(GetKey) ? 1 : 0);
        }

        public static float GetAxis(string axisName)
        {
            // There is no smoothing, so the value jumps straight to -1, 0 or 1, unlike Unity,
            // which eases keyboard axes.
            return GetAxisRaw(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Axis(buttonName).SelectMany(keys => keys).Any(GetKeyDown);
        }
    }
}
