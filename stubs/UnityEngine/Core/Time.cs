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
        public static float time { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }

        internal static void Reset()
        {
            frameDelta = time = unscaledDeltaTime = unscaledTime = fixedTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, Mouse0 = 323, Mouse1, Mouse2
    }

    // Input state the host set for the frame; "Down"/"Up" compare with the previous frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysSet = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsSet = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly bool[] mouseSet = new bool[3];
        internal static Vector3 mouseSetPosition;
        internal static Touch[] touchesSet = new Touch[0];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysPrev = new HashSet<KeyCode>();
        static HashSet<string> buttons = new HashSet<string>(), buttonsPrev = new HashSet<string>();
        static bool[] mouse = new bool[3], mousePrev = new bool[3];
        static Touch[] touchesNow = new Touch[0];

        internal static void NextFrame()
        {
            keysPrev = keys; keys = new HashSet<KeyCode>(keysSet);
            buttonsPrev = buttons; buttons = new HashSet<string>(buttonsSet);
            mousePrev = mouse; mouse = (bool[])mouseSet.Clone();
            mousePosition = mouseSetPosition;
            touchesNow = (Touch[])touchesSet.Clone();
        }

        internal static void Reset()
        {
            keysSet.Clear(); buttonsSet.Clear(); axes.Clear(); Array.Clear(mouseSet, 0, 3);
            mouseSetPosition = Vector3.zero; touchesSet = new Touch[0];
            NextFrame();
            NextFrame();
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysPrev.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && keysPrev.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !buttonsPrev.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !buttons.Contains(buttonName) && buttonsPrev.Contains(buttonName);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !mousePrev[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && mousePrev[button];
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchesNow.Length;
        public static Touch GetTouch(int index) => touchesNow[index];
        public static Touch[] touches => (Touch[])touchesNow.Clone();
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
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void LogException(Exception exception, Object context) => Write("Exception: ", exception);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class Screen
    {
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
