// Stand-in for the Unity engine (UnityEngine): Application, Time (real clock), Input, Debug (console), PlayerPrefs (file), Screen, SystemInfo
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static string persistentDataPath
        {
            get
            {
                // Unity picks a platform-specific folder; this stub reads
                // UNITY_PERSISTENT_DATA_PATH, falls back to a persistent folder under the working
                // directory, and creates that folder on every read.
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath
        {
            get
            {
                // Unity returns the player's data folder; this stub uses UNITY_DATA_PATH or, when
                // it is unset, the working directory.
                string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return string.IsNullOrEmpty(p) ? Directory.GetCurrentDirectory() : p;
            }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        /// <summary>
        /// These values are fixed here: never the editor, always a mobile Android player. Unity
        /// reports where it actually runs.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static bool isMobilePlatform { get { return true; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// This stub only prints the URL, while Unity opens it in a browser or the app that handles
        /// it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>
        /// This stub always returns false and never calls the delegate; Unity requests the
        /// identifier on supported platforms and reports it through the callback.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }

        public static void Quit()
        {
            EngineLoop.SendToAll("OnApplicationQuit", null);
            EngineLoop.QuitRequested = true;
        }
    }

    public static class Time
    {
        static Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;

        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float real = (float)(now - s_LastFrame);
            s_LastFrame = now;
            unscaledTime += real;
            deltaTime = Math.Min(real, maximumDeltaTime) * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_Clock = Stopwatch.StartNew();
            s_LastFrame = 0;
            deltaTime = time = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Q = 113
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static Vector3 mousePosition = Vector3.zero;

        public static bool multiTouchEnabled = true;

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        internal static void Press(KeyCode key) { s_Next.Add(key); }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Next);
            s_Next.Clear();
        }

        internal static void Reset()
        {
            s_Down.Clear();
            s_Next.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    // 以「鍵 TAB 類型 TAB 值」逐行存於 persistentDataPath/PlayerPrefs.txt，每次修改即寫入
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[0]), v = Unescape(p[2]);
                        if (p[1] == "i") s_Values[key] = int.Parse(v);
                        else s_Values[key] = v;
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : "s";
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        internal static void Clear() { s_Values = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain writable fields holding a fixed portrait size; Unity exposes the real
        /// screen size as properties.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// These are fixed strings, not values read from the device as in Unity.
        /// </summary>
        public static string deviceModel { get { return "Stand-in"; } }
        public static string operatingSystem { get { return "Android OS 7.0 / API-24 (stand-in)"; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
    }
}
