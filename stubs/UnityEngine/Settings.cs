// Stand-in for Unity's UnityEngine.Screen, QualitySettings, SystemInfo, RenderSettings and PlayerPrefs (the engine
// is not available here): they keep what is set; quality level names come from
// src/ProjectSettings/QualitySettings.txt and PlayerPrefs live in a file in the persistent data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen starts at a fixed 1280 x 720 at 60 Hz. Unity reports the real window or
        /// display size.
        /// </summary>
        static Resolution current = new Resolution { width = 1280, height = 720, refreshRate = 60 };
        public static bool fullScreen;
        public static bool showCursor = true;
        public static int width { get { return current.width; } }
        public static int height { get { return current.height; } }
        /// <summary>
        /// Always returns the same four modes. Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[] {
                    new Resolution { width = 800, height = 600, refreshRate = 60 },
                    new Resolution { width = 1024, height = 768, refreshRate = 60 },
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
            }
        }
        public static void SetResolution(int w, int h, bool full)
        {
            current = new Resolution { width = w, height = h, refreshRate = 60 };
            fullScreen = full;
        }
    }

    public static class QualitySettings
    {
        static string[] levelNames;
        static int level = -1;
        public static int vSyncCount = 1;

        public static string[] names
        {
            get
            {
                if (levelNames == null)
                {
                    List<string> lines = new List<string>();
                    foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "QualitySettings.txt")))
                        if (line.Trim().Length > 0 && !line.StartsWith("#")) lines.Add(line.Trim());
                    levelNames = lines.ToArray();
                }
                return (string[])levelNames.Clone();
            }
        }
        public static int GetQualityLevel() { if (level < 0) level = names.Length - 1; return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// applyExpensiveChanges is ignored and only the clamped index is stored. In Unity, false
        /// skips the costly changes.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Returns the machine name. Unity derives this identifier from the hardware.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        /// <summary>
        /// These graphics values are fixed (no device, zero memory and shader level), as is the
        /// gyroscope flag below. Unity reports the actual hardware.
        /// </summary>
        public static string graphicsDeviceName { get { return "None"; } }
        public static string graphicsDeviceVersion { get { return "None"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static bool supportsGyroscope { get { return false; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                }
                return values;
            }
        }

        internal static void Forget() { values = null; }

        /// <summary>
        /// Each set rewrites the whole file at once. Unity writes preferences on Save or on quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key);
            int i;
            return v != null && v.StartsWith("i:") && int.TryParse(v.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key);
            float f;
            return v != null && v.StartsWith("f:") && float.TryParse(v.Substring(2), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key);
            return v != null && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }
    }
}
