// Stand-in for Unity's engine services: Time, Application, PlayerPrefs, Input, Debug, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, B = 98, H = 104, Menu = 319 }

    public static class Time
    {
        static float frameTime, realTime;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time => inFixed ? fixedTime : frameTime;
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// deltaTime is the host's fixed FrameStep times timeScale, not the measured length of the
        /// frame as in Unity; realtimeSinceStartup likewise grows by FrameStep each frame rather
        /// than by the real clock.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : Host.FrameStep * timeScale;
        public static float unscaledDeltaTime => Host.FrameStep;
        public static float realtimeSinceStartup => realTime;
        public static int frameCount { get; private set; }
        internal static void BeginFrame() { frameCount++; frameTime += Host.FrameStep * timeScale; realTime += Host.FrameStep; }
        internal static void Reset() { frameTime = realTime = fixedTime = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixed = false; }
    }

    public static class Debug
    {
        static void Print(string level, object message)
        {
            string line = level + (message ?? "Null");
            Host.Log.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) => Print("", message);
        /// <summary>
        /// The context argument is ignored here, while Unity uses it to highlight that object in
        /// the editor.
        /// </summary>
        public static void Log(object message, Object context) => Print("", message);
        public static void LogWarning(object message) => Print("Warning: ", message);
        public static void LogWarning(object message, Object context) => Print("Warning: ", message);
        public static void LogError(object message) => Print("Error: ", message);
        public static void LogError(object message, Object context) => Print("Error: ", message);
        public static void LogException(Exception e) => Print("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub; in Unity they draw lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static bool runInBackground;
        public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataDir); return Host.DataDir; } }
        /// <summary>
        /// The platform comes from the GAME_PLATFORM setting, with Android as the default, where
        /// Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform =>
            Enum.TryParse(Host.Setting("GAME_PLATFORM", "Android"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        public static NetworkReachability internetReachability
        {
            get
            {
                switch (Host.Setting("GAME_INTERNET", "wifi"))
                {
                    case "none": return NetworkReachability.NotReachable;
                    case "carrier": return NetworkReachability.ReachableViaCarrierDataNetwork;
                    default: return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
            }
        }
        public static void LoadLevel(string name)
        {
            if (!Host.HasScene(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Host.pendingLevel = name;
        }
        /// <summary>
        /// OpenURL only logs the address here, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); Host.Log.Add("OpenURL " + url); }
        public static void Quit() => Host.Quit();
        internal static void Reset() { loadedLevelName = ""; loadedLevel = -1; runInBackground = false; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> prefs = new Dictionary<string, (char, string)>();
        static string FilePath => Path.Combine(Host.DataDir, "prefs.txt");

        internal static void Load()
        {
            prefs = new Dictionary<string, (char, string)>();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length == 3) prefs[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Host.DataDir);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Value.type + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.value)));
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Every Set writes the file at once here; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { prefs[key] = (type, value); Save(); }
        static string Get(string key, char type) => prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() { prefs.Clear(); Save(); }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), nextDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static void Press(string name) { nextDown.Add(name); }
        internal static void Hold(string name, bool on) { if (on) { if (held.Add(name)) nextDown.Add(name); } else held.Remove(name); }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(nextDown); nextDown.Clear(); }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { held.Clear(); down.Clear(); nextDown.Clear(); axes.Clear(); }
        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

        public static bool GetKey(string name) => held.Contains(name) || down.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.assets.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
    }
}
