// Stand-in for Unity's Time, Input, Application, Screen, Debug and Random (engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.05 here, so time advances by exactly 0.05 a frame, unlike Unity, where
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.05f;
        public static float time => frameCount * deltaTime;
        internal static int frameCount { get; set; }
    }

    // Keys pressed by the host go down in the next frame and up in the one after.
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool anyPressed;

        public static bool anyKeyDown { get; private set; }
        public static Vector3 mousePosition => Host.pointer;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Press(KeyCode? key)
        {
            if (key.HasValue) pressed.Add(key.Value);
            anyPressed = true;
        }

        internal static void NextFrame()
        {
            (up, down, pressed) = (down, pressed, new HashSet<KeyCode>());
            anyKeyDown = anyPressed;
            anyPressed = false;
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
            up.Clear();
            anyPressed = anyKeyDown = false;
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.PersistentDataPath);
                return Host.PersistentDataPath;
            }
        }

        public static void Quit() => Host.QuitRequested = true;
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    // Writes to the console's error stream, so that standard output keeps the host's screen prints.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers unless InitState is called, unlike
        /// Unity, which seeds its generator differently at each start.
        /// </summary>
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y + v.z * v.z <= 1f) return v;
                }
            }
        }
    }
}
