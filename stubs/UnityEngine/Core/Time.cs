// Stand-in for the Unity engine (UnityEngine): Time, Input, Random, Debug, Screen. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixed;
        /// <summary>
        /// Inside a fixed step this stub still returns the frame clock, unlike Unity, where time
        /// read from FixedUpdate gives fixedTime.
        /// </summary>
        public static float time { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// This grows only by the dt the host passes to Advance, not by wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            realtimeSinceStartup += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }

        internal static void Reset()
        {
            frameDelta = time = fixedTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    // Input the host set (held keys, buttons by name, mouse buttons by number); "Down"/"Up" compare with the previous frame.
    public static class Input
    {
        internal static readonly HashSet<object> held = new HashSet<object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouseSetPosition;
        internal static Touch[] touchesSet = new Touch[0];
        static HashSet<object> now = new HashSet<object>(), prev = new HashSet<object>();
        static Touch[] touchesNow = new Touch[0];

        internal static void Hold(object input, bool down) { if (down) held.Add(input); else held.Remove(input); }
        internal static void NextFrame()
        {
            prev = now;
            now = new HashSet<object>(held);
            mousePosition = mouseSetPosition;
            touchesNow = (Touch[])touchesSet.Clone();
        }
        internal static void Reset()
        {
            held.Clear(); axes.Clear(); mouseSetPosition = Vector3.zero; touchesSet = new Touch[0];
            NextFrame();
            NextFrame();
        }

        static bool Down(object input) => now.Contains(input) && !prev.Contains(input);
        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down(key);
        /// <summary>
        /// Unset axes read 0 here and unknown button names give false, whereas Unity throws for an
        /// axis or button not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetButton(string buttonName) => now.Contains(buttonName);
        public static bool GetMouseButton(int button) => now.Contains(button);
        public static bool GetMouseButtonDown(int button) => Down(button);
        public static bool GetMouseButtonUp(int button) => !now.Contains(button) && prev.Contains(button);
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchesNow.Length;
        public static Touch GetTouch(int index) => touchesNow[index];
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        internal static void Seed(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    // Log output goes to standard output, errors too.
    public static class Debug
    {
        static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message ?? "Null"));
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here, unlike Unity, which reports the current window or
        /// screen size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
