// Stand-in for Unity's UnityEngine.Application, Resources and Debug (the engine is not available here): scene
// loads handed to the host's builders, Resources.Load asking the host's prefab builders (else a blank
// placeholder), the folders beside the build, the machine's language, and the log printed as lines.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName = "";
        public static int targetFrameRate = -1;
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always reports LinuxPlayer in this stub, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // The machine's language: the process's UI culture, which follows LANG.
        public static SystemLanguage systemLanguage
        {
            get
            {
                return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
                {
                    "es" => SystemLanguage.Spanish, "fr" => SystemLanguage.French, "pt" => SystemLanguage.Portuguese,
                    "de" => SystemLanguage.German, "it" => SystemLanguage.Italian, _ => SystemLanguage.English
                };
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(string name) { Engine.QueueLoad(name, null); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, new AsyncOperation()); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueLoad(name, op);
            return op;
        }
        /// <summary>
        /// Only logs and sets QuitRequested for the host, where Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadAsset(path, typeof(Object)); }
        /// <summary>
        /// Empty in this stub, so nothing is freed, unlike Unity, which unloads the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Output("Error: " + message); }
        public static void LogException(Exception exception)
        {
            string at = exception.StackTrace == null ? "" : exception.StackTrace.Split('\n')[0].Trim();
            Engine.Output("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + at);
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
