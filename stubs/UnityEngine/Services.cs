// Stand-in for UnityEngine's services: Resources (data files from the Resources folder next to the
// build, blank placeholders for art), TextAsset, Sprite, AudioClip, PlayerPrefs (a JSON file),
// Debug (standard output), Application, Time (virtual clock), Screen, Input (driven by
// StandInPlayer.PressKey / SetMouse) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();
        internal static void Clear() => cache.Clear();

        /// <summary>Resources/&lt;path&gt;.json or .txt next to the running assembly; null when missing.</summary>
        private static TextAsset LoadText(string path)
        {
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>Without a type: the data file if there is one, else a prefab placeholder.</summary>
        public static Object Load(string path) => LoadText(path) ?? Load(path, typeof(GameObject));

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (type == typeof(TextAsset)) return LoadText(path);
            if (cache.TryGetValue((type, path), out Object o) && !o.destroyed) return o;
            if (type == typeof(GameObject))
            {
                // A prefab: a template outside every scene that Instantiate copies.
                o = new GameObject(path) { isAsset = true, sceneData = null };
                StandInPlayer.objects.Remove((GameObject)o);
            }
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return cache[(type, path)] = o;
        }
    }

    /// <summary>Kept in the JSON file that env UNITY_PLAYERPREFS names (default PlayerPrefs.json in the working directory).</summary>
    public static class PlayerPrefs
    {
        private static JObject prefs;
        private static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json";
        private static JObject Prefs { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load() => prefs = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        public static void Save() => File.WriteAllText(FilePath, Prefs.ToString(Formatting.Indented));

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs[key]?.Type == JTokenType.Integer ? (int)Prefs[key] : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs[key]?.Type == JTokenType.String ? (string)Prefs[key] : defaultValue;
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>The game's version (Unity's player settings); settable so a test can play an older game.</summary>
        public static string version { get; set; } = "1.0";
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            StandInPlayer.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float time => (float)StandInPlayer.elapsed;
        public static float deltaTime => StandInPlayer.FrameTime;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>No touch screen: the driver presses keys and moves the mouse (StandInPlayer.PressKey, SetMouse).</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        private static bool held, wasHeld, pressed, released;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds: there are no touches.");
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;

        internal static void Queue(KeyCode key) => queued.Add(key);
        internal static void SetMouse(bool isHeld, Vector3 position) { held = isHeld; mousePosition = position; }
        internal static void BeginFrame()
        {
            down.UnionWith(queued); queued.Clear();
            pressed = held && !wasHeld; released = !held && wasHeld; wasHeld = held;
        }
        internal static void EndFrame() { down.Clear(); pressed = released = false; }
        internal static void Clear() { queued.Clear(); down.Clear(); held = wasHeld = pressed = released = false; mousePosition = Vector3.zero; }
    }

    public static partial class StandInPlayer
    {
        /// <summary>The key reads as pressed (Input.GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Queue(key);
        /// <summary>Holds or releases the primary button/finger at a screen position; the next frame sees the change.</summary>
        public static void SetMouse(bool held, Vector3 position) => Input.SetMouse(held, position);
    }
}
