// Stand-in for the Unity engine's Time, Debug, Application, PlayerPrefs, Screen, QualitySettings and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float m_FixedAccumulator;
        static float s_DeltaTime, s_SmoothDeltaTime;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return Engine.InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
        public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            s_DeltaTime = dt * timeScale;
            s_SmoothDeltaTime = frameCount == 0 ? s_DeltaTime : s_SmoothDeltaTime + (s_DeltaTime - s_SmoothDeltaTime) * 0.2f;
            time += s_DeltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = s_DeltaTime = s_SmoothDeltaTime = m_FixedAccumulator = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
        /// <summary>
        /// In this stub DrawRay draws nothing and ignores color and duration, unlike Unity, which
        /// draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Here persistentDataPath and dataPath can be set, and persistentDataPath defaults to a
        /// folder under the system temp path; in Unity both are read-only and point to per-platform
        /// locations.
        /// </summary>
        public static string persistentDataPath { get; set; } = DefaultDataPath();
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Always true in this stub; in Unity it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static int targetFrameRate { get; set; } = -1;

        static string DefaultDataPath()
        {
            string path = Path.Combine(Path.GetTempPath(), "GamePersistentData");
            Directory.CreateDirectory(path);
            return path;
        }
        internal static void RaiseLog(string text, string stackTrace, LogType type) { logMessageReceived?.Invoke(text, stackTrace, type); }
        internal static void Reset()
        {
            logMessageReceived = null;
            platform = RuntimePlatform.LinuxPlayer;
            persistentDataPath = DefaultDataPath();
            dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
            targetFrameRate = -1;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary and are lost when the process ends, unlike
        /// Unity's PlayerPrefs, which stores them on disk.
        /// </summary>
        static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// The fullscreen argument is ignored and the size changes at once, whereas Unity also
        /// switches full-screen mode and applies the change after the current frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
        internal static void Reset() { SetResolution(1920, 1080, true); sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public struct LayerMask
    {
        static Dictionary<int, string> s_Names;

        static Dictionary<int, string> Names
        {
            get
            {
                if (s_Names == null)
                {
                    s_Names = new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };
                    string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
                        {
                            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                            s_Names[int.Parse(parts[0])] = parts[1].Trim();
                        }
                }
                return s_Names;
            }
        }
        public static int NameToLayer(string layerName) { foreach (var kv in Names) if (kv.Value == layerName) return kv.Key; return -1; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
