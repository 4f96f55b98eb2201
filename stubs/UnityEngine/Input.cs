// Stand-in for Unity's UnityEngine.Input (the engine is not available here): key and button state that the host
// sets each frame, and the axes and buttons of the project's input settings (src/ProjectSettings/InputManager.txt).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Gyroscope
    {
        public bool enabled;
        /// <summary>
        /// This is a plain field that nothing here updates; Unity fills it from the device's
        /// gyroscope.
        /// </summary>
        public Vector3 rotationRateUnbiased;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> before = new HashSet<string>();
        static Dictionary<string, List<string[][]>> axes;
        static string[] pads = new string[0];

        public static readonly Gyroscope gyro = new Gyroscope();
        public static bool multiTouchEnabled;
        /// <summary>
        /// This is always 0 here; Unity reports the number of current touches.
        /// </summary>
        public static int touchCount { get { return 0; } }
        /// <summary>
        /// This is always the zero vector here, unlike Unity, which gives the pointer's pixel
        /// position.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool anyKey { get { return Any(held, held); } }

        public static void SetKey(string key, bool down) { if (down) held.Add(key.ToLowerInvariant()); else held.Remove(key.ToLowerInvariant()); }
        public static void SetJoysticks(int count)
        {
            pads = new string[count];
            for (int i = 0; i < count; i++) pads[i] = "Controller " + (i + 1);
        }
        internal static void EndFrame() { before.Clear(); before.UnionWith(held); }
        internal static void Clear() { held.Clear(); before.Clear(); pads = new string[0]; }

        public static string[] GetJoystickNames() { return (string[])pads.Clone(); }
        public static bool GetKey(string key) { return Any(new[] { key.ToLowerInvariant() }, held); }
        /// <summary>
        /// This is always false here for any button, unlike Unity, which reads the mouse.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }

        static List<string[][]> Axis(string name)
        {
            if (axes == null) axes = Load();
            List<string[][]> found;
            if (!axes.TryGetValue(name, out found)) throw new ArgumentException("Input Axis " + name + " is not setup.\n To change the input settings use: Edit -> Project Settings -> Input");
            return found;
        }

        static Dictionary<string, List<string[][]>> Load()
        {
            Dictionary<string, List<string[][]>> all = new Dictionary<string, List<string[][]>>();
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.txt");
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0) continue;
                string name = line.Substring(0, eq).Trim();
                string[] sides = line.Substring(eq + 1).Split('/');
                string[][] entry = new string[2][];
                for (int i = 0; i < 2; i++)
                    entry[i] = i < sides.Length ? Array.ConvertAll(sides[i].Split(','), k => k.Trim().ToLowerInvariant()) : new string[0];
                if (!all.ContainsKey(name)) all[name] = new List<string[][]>();
                all[name].Add(entry);
            }
            return all;
        }

        static bool Any(IEnumerable<string> keys, HashSet<string> state)
        {
            foreach (string k in keys) if (k.Length > 0 && state.Contains(k) && Plugged(k)) return true;
            return false;
        }

        // A pad's key ("joystick N ...", or "joystick ..." for any pad) gives nothing while that pad is not plugged in.
        static bool Plugged(string key)
        {
            int n;
            if (!key.StartsWith("joystick ")) return true;
            return int.TryParse(key.Split(' ')[1], out n) ? n <= pads.Length : pads.Length > 0;
        }

        /// <summary>
        /// This jumps straight to -1, 0 or 1 with no smoothing, whereas Unity ramps keyboard axes
        /// by their sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value = 0f;
            foreach (string[][] entry in Axis(axisName))
            {
                float v = (Any(entry[0], held) ? 1f : 0f) - (Any(entry[1], held) ? 1f : 0f);
                if (Mathf.Abs(v) > Mathf.Abs(value)) value = v;
            }
            return value;
        }

        public static bool GetButton(string buttonName)
        {
            foreach (string[][] entry in Axis(buttonName)) if (Any(entry[0], held)) return true;
            return false;
        }
        public static bool GetButtonDown(string buttonName)
        {
            foreach (string[][] entry in Axis(buttonName)) if (Any(entry[0], held) && !Any(entry[0], before)) return true;
            return false;
        }
    }
}
