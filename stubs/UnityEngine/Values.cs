// Engine stand-in (not Unity): the value types and static services the game's scripts call —
// vectors, colours, time, random numbers, logging, the application, saved preferences and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        /// <summary>
        /// Here == is exact, as in Equals, unlike Unity's Vector2 and Vector3, whose == also counts
        /// vectors within a small tolerance of each other as equal; Vector3 below does the same.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.Equals(b); }
        public static bool operator !=(Vector2 a, Vector2 b) { return !a.Equals(b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public bool Equals(Vector2 o) { return x == o.x && y == o.y; }
        public override bool Equals(object o) { return o is Vector2 v && Equals(v); }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return "(" + Vector3.F(x) + ", " + Vector3.F(y) + ")"; }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.Equals(b); }
        public static bool operator !=(Vector3 a, Vector3 b) { return !a.Equals(b); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public bool Equals(Vector3 o) { return x == o.x && y == o.y && z == o.z; }
        public override bool Equals(object o) { return o is Vector3 v && Equals(v); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return "(" + F(x) + ", " + F(y) + ", " + F(z) + ")"; }
        internal static string F(float v) { return v.ToString("0.0", CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Unlike Unity's Quaternion, this one has no w part and builds no rotation: Euler only stores
    /// the three angles as given, and identity is all zeros where Unity's has w = 1.
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { x = x, y = y, z = z }; }
        public override string ToString() { return "Euler" + new Vector3(x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public static class Time
    {
        public static float deltaTime { get { return Runtime.FrameTime; } }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Runtime.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Runtime.Log("Error: " + message); }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static void Quit() { Runtime.OnQuit(); }
    }

    /// <summary>Saved preferences, kept in prefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints;
        private static Dictionary<string, string> strings;
        private static string loadedFrom;

        private class Store { public Dictionary<string, int> ints { get; set; } public Dictionary<string, string> strings { get; set; } }

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        private static void Load()
        {
            if (loadedFrom == FilePath) return;
            loadedFrom = FilePath;
            ints = new Dictionary<string, int>();
            strings = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
            if (s.ints != null) ints = s.ints;
            if (s.strings != null) strings = s.strings;
        }

        internal static void Unload() { loadedFrom = null; }

        public static bool HasKey(string key) { Load(); return ints.ContainsKey(key) || strings.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { Load(); return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { Load(); return strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Load(); strings.Remove(key); ints[key] = value; }
        public static void SetString(string key, string value) { Load(); ints.Remove(key); strings[key] = value ?? string.Empty; }

        public static void Save()
        {
            Load();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Store { ints = ints, strings = strings }, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    /// <summary>The mouse as the host sets it for the coming frame.</summary>
    public static class Input
    {
        private static bool down, held, up;
        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 ever reports here; in Unity, buttons 1 and 2 report their own state too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static void Press(Vector3 at) { mousePosition = at; down = true; held = true; }
        public static void Move(Vector3 at) { mousePosition = at; }
        public static void Release(Vector3 at) { mousePosition = at; held = false; up = true; }
        internal static void EndFrame() { down = false; up = false; }
        internal static void Clear() { down = held = up = false; mousePosition = Vector3.zero; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal Runtime.CoroutineRun run;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) { Runtime.RequestScene(sceneName); }
    }
}
