// Stand-in for the Unity engine (UnityEngine), which cannot be had here: its values, input, screen,
// application and resources, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float yMax => y + height;
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary> The upper bound is excluded, as in Unity's integer Range. </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 per frame; in Unity it is the real time since the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary> Draws nothing: the stand-in has no editor view. </summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum KeyCode { A, D, LeftArrow, RightArrow, Space, UpArrow, Tab, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary> Holds the keys and touches that StandInDriver gave the running frame. </summary>
    public static class Input
    {
        public static bool multiTouchEnabled;
        public static Touch[] touches { get; internal set; } = new Touch[0];
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 480;

        /// <summary>
        /// The fullscreen flag is ignored and the size applies at once; Unity applies a new
        /// resolution from the next frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android }

    public static class Application
    {
        /// <summary> A desktop unless the host says otherwise. </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) => StandInDriver.Load(name);
    }

    /// <summary> Loads the blank placeholder files under Resources/ beside the program: a .wav gives an
    /// AudioClip, a .png a Sprite, anything else an empty prefab named after the file. </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            switch (Path.GetExtension(file))
            {
                case ".wav":
                    byte[] wave = File.ReadAllBytes(file);
                    asset = new AudioClip { name = name, length = (wave.Length - 44) / (float)BitConverter.ToInt32(wave, 28) };
                    break;
                case ".png":
                    asset = new Sprite { name = name };
                    break;
                default:
                    var prefab = new GameObject(name) { persistent = true };
                    StandInDriver.MarkPrefab(prefab);
                    asset = prefab;
                    break;
            }
            return loaded[path] = asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            // Only the first file matching the name is loaded, so a same-named asset of another
            // type hides the wanted one and null is returned; Unity returns the asset of the
            // requested type.
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
