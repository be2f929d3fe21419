// Stand-in for the Unity engine (UnityEngine): static services (Time, Screen, Input, Resources, Shader, Application, Handheld); renders nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A fixed frame time that tests may set, unlike Unity, where deltaTime is read-only and
    /// measures each frame.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 30f;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum TouchPhase { Began, Ended = 3, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97
    }

    public enum FontStyle { Normal, Bold, BoldAndItalic = 3 }
    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which returns the named axis's current input value.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
        public static Vector3 acceleration => Vector3.zero;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, null);
        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out Object asset) || asset == null)
            {
                asset = Find(path);
                if (asset == null) return null;
                cache[path] = asset;
            }
            return type == null || type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Find(string path)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string sub = Path.GetDirectoryName(path.Replace('\\', '/')) ?? "";
            string dir = Path.Combine(root, sub);
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string match = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file && Path.GetExtension(f) != ".meta");
            if (match == null) return null;
            Object o;
            switch (Path.GetExtension(match).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": o = new Texture2D(); break;
                case ".prefab": o = new GameObject(file, true); break;
                case ".ogg": case ".wav": case ".mp3": o = new AudioClip(); break;
                default: return null;
            }
            o.name = file;
            return o;
        }

        /// <summary>
        /// Unloads nothing here, unlike Unity, which frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, float> globals = new Dictionary<string, float>();
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Host.LastURL = url; Host.Log?.Invoke("URL opened: " + url); }
        /// <summary>
        /// Only records and logs the call, unlike Unity, which quits the running player.
        /// </summary>
        public static void Quit() { Host.QuitCalled = true; Host.Log?.Invoke("quit"); }
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Host.LastMovie = path;
            Host.Log?.Invoke("movie played: " + path);
            return true;
        }
    }
}
