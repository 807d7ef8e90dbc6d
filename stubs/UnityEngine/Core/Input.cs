// Stand-in for the Unity engine's Input: keys, axes, touches and device sensors, set by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    // A sensor reports what the host sets only while the game has it enabled.
    public class Gyroscope
    {
        Quaternion m_Attitude = Quaternion.identity;
        public bool enabled { get; set; }
        public Quaternion attitude { get { return enabled ? m_Attitude : Quaternion.identity; } set { m_Attitude = value; } }
    }

    public class Compass
    {
        float m_TrueHeading;
        public bool enabled { get; set; }
        public float trueHeading { get { return enabled ? m_TrueHeading : 0f; } set { m_TrueHeading = value; } }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
        public float altitude { get; set; }
        public float horizontalAccuracy { get; set; }
    }

    public class LocationService
    {
        public LocationServiceStatus status { get; set; } = LocationServiceStatus.Stopped;
        public LocationInfo lastData { get; set; }
        /// <summary>
        /// This goes straight to Running, while Unity first reports Initializing and can end in
        /// Failed or Stopped.
        /// </summary>
        public void Start() { status = LocationServiceStatus.Running; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Touch[] s_Touches = new Touch[0];

        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Compass compass { get; private set; } = new Compass();
        public static LocationService location { get; private set; } = new LocationService();

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_Held.Add(key)) s_Down.Add(key);
            if (!pressed) s_Held.Remove(key);
        }
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// Only "space", "escape" and KeyCode member names (case ignored) resolve; Unity key names
        /// such as "up" or "left shift" make Enum.Parse throw here.
        /// </summary>
        static KeyCode KeyOf(string name) { return name == "space" ? KeyCode.Space : name == "escape" ? KeyCode.Escape : (KeyCode)System.Enum.Parse(typeof(KeyCode), name, true); }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        /// <summary>
        /// An axis never set gives 0 here, unlike Unity, which throws for an axis not set up in the
        /// input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        internal static void EndOfFrame() { s_Down.Clear(); }
        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Axes.Clear();
            s_Touches = new Touch[0];
            gyro = new Gyroscope();
            compass = new Compass();
            location = new LocationService();
        }
    }
}
