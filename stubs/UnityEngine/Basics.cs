// Stand-in for the Unity engine (UnityEngine): values, assets, settings and platform facts that
// src/ uses. Sprites and audio clips are blank placeholders named by their resource path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This Quaternion has no components, so identity carries no rotation, unlike Unity's (0,
        /// 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from seed 0, so a run that never calls InitState repeats its numbers, unlike
        /// Unity, which seeds itself at startup.
        /// </summary>
        static System.Random random = new System.Random(0);

        /// <summary>The same seed gives the same numbers; the program seeds from the clock, tests fix it.</summary>
        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>The maximum is excluded; a range that is empty gives min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>The maximum is included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 768 by 1024, unlike Unity, which reports the real screen or window.
        /// </summary>
        public static int width { get { return 768; } }
        public static int height { get { return 1024; } }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>A desktop player, so the game keeps its saves in the current directory.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Placeholder clips last one second of frame time; a looping one plays on.</summary>
    public class AudioSource : Behaviour
    {
        double startedAt = double.NaN;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get { return clip != null && !double.IsNaN(startedAt) && (loop || World.time - startedAt < 1.0); } }
        public void Play() { startedAt = World.time; }
        public void Stop() { startedAt = double.NaN; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>"Prefabs/X" is a blank prefab; anything else a placeholder named by its path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A path with no asset still yields a placeholder here, unlike Unity, which returns
            // null.
            if (path.StartsWith("Prefabs/") && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)))
                return World.Prefab(path);
            Type type = systemTypeInstance == typeof(AudioClip) ? typeof(AudioClip) : typeof(Sprite);
            Object asset;
            string key = type.Name + ":" + path;
            if (!assets.TryGetValue(key, out asset))
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = path;
                assets[key] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public static class JsonUtility
    {
        static JsonUtility()
        {
            // Unity reads a quoted number into an int field; the save files write them so.
            LitJson.JsonMapper.RegisterImporter<string, int>(int.Parse);
        }

        public static T FromJson<T>(string json) { return LitJson.JsonMapper.ToObject<T>(json); }
    }

    /// <summary>Int and string settings, saved to a file in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string s ? s : string.Empty; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? string.Empty; }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
                sb.Append(kv.Value is int ? "i\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            File.WriteAllText(FileName, sb.ToString(), new UTF8Encoding(false));
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FileName)) return;
            foreach (string line in File.ReadAllLines(FileName, Encoding.UTF8).Where(l => l.Length > 0))
            {
                string[] parts = line.Split('\t');
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i") values[key] = int.Parse(value);
                else values[key] = value;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
