// Stand-in for the Unity engine's services: Screen, Application, PlayerPrefs (a file whose path is
// the setting UNITY_PLAYERPREFS), Resources (files under the output's Resources/), Debug, quality and
// render settings, the attributes the scripts use, and the UnityEditor namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception e) { Write(e, LogType.Exception); }
        /// <summary>
        /// These draw nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace passed is always empty, unlike Unity, which passes the stack trace
            // of the message.
            Application.logMessageReceived?.Invoke(text, string.Empty, type);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static LogCallback logMessageReceived;

        public static int targetFrameRate = -1;
        public static int loadedLevel { get; private set; }
        /// <summary>
        /// Fixed at LinuxPlayer on every machine.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>From the setting UNITY_SYSTEM_LANGUAGE (a SystemLanguage name), English when unset.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                return !string.IsNullOrEmpty(s) && Enum.TryParse(s, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Only logs and records the index, and no scene is loaded, unlike Unity.
        /// </summary>
        public static void LoadLevel(int index) { Debug.Log("Application.LoadLevel: " + index); loadedLevel = index; }
        public static void LoadLevelAdditive(string name) { Debug.Log("Application.LoadLevelAdditive: " + name); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen = true;
        /// <summary>
        /// The refresh rate is fixed at 60 and the size mirrors the window, unlike Unity, which
        /// reports the display's own mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() { return level; }
        /// <summary>
        /// The index is stored as given with no range check, and applyExpensiveChanges is ignored.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
    }

    /// <summary>Saved key/value pairs in one text file: key, type and value per line, tab separated.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, (char type, string value)> values = new Dictionary<string, (char, string)>();
        static string loadedPath;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p;
            }
        }

        static void Load()
        {
            string path = FilePath;
            if (path == loadedPath) return;
            loadedPath = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3 && parts[1].Length == 1) values[Unescape(parts[0])] = (parts[1][0], Unescape(parts[2]));
            }
        }

        public static void Save()
        {
            Load();
            List<string> lines = new List<string>();
            foreach (var kv in values) lines.Add(Escape(kv.Key) + "\t" + kv.Value.type + "\t" + Escape(kv.Value.value));
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(loadedPath, lines, new UTF8Encoding(false));
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, char type, string value) { Load(); values[key] = (type, value); Save(); }

        static bool TryGet(string key, char type, out string value)
        {
            Load();
            if (values.TryGetValue(key, out var v) && v.type == type) { value = v.value; return true; }
            value = null;
            return false;
        }

        public static void SetString(string key, string value) { Set(key, 's', value ?? string.Empty); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out string v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }

        public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }
        public static void DeleteKey(string key) { Load(); values.Remove(key); Save(); }
        public static void DeleteAll() { Load(); values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// Re-encodes the text as UTF-8 rather than giving the file's raw bytes as Unity does.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    public static class Resources
    {
        /// <summary>A text file under the output's Resources/ folder, by path with or without its extension.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Path.Combine(dir, path);
            if (!File.Exists(file))
            {
                file = null;
                string folder = Path.GetDirectoryName(Path.Combine(dir, path));
                if (Directory.Exists(folder))
                {
                    foreach (string f in Directory.GetFiles(folder, Path.GetFileName(path) + ".*")) { file = f; break; }
                }
            }
            if (file == null) return null;
            // Every file found is read as text into a TextAsset, unlike Unity, which loads any
            // asset type.
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file, Encoding.UTF8) };
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>Every live object of the type, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (go is T t) found.Add(t);
                foreach (Component c in go.components) if (c is T tc && !c.destroyed) found.Add(tc);
            }
            return found.ToArray();
        }
    }
}

namespace UnityEditor
{
    /// <summary>Marker so that "using UnityEditor;" resolves; the scripts use nothing from the editor.</summary>
    internal static class EditorMarker { }
}
