// Stand-in for the Unity engine (UnityEngine): Host, what the Unity player does without an API (frames, scenes, prefabs, input, reset). Not Unity's code.
using System;

namespace UnityEngine
{
    public static class Host
    {
        // B's engine parts clear their static state here on Reset.
        internal static event Action ResetHooks;

        public static string ProductName { get; set; } = "Game";
        public static string BundleIdentifier { get; set; } = "com.example.game";
        public static bool NetworkUp { get; set; }
        public static bool QuitRequested { get; set; }
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.dataPath = value; }

        // Build order = registration order.
        public static void RegisterScene(string name, Action build) => Engine.scenes.Add((name, build));
        public static void LoadFirstScene() => Engine.LoadScene(0);
        public static void LoadScene(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0) throw new ArgumentException("No scene registered as " + name);
            Engine.LoadScene(index);
        }

        public static void Step(float deltaTime = 1f / 60f) => Engine.Step(deltaTime);
        public static void Run(int frames, float deltaTime = 1f / 60f) { for (int i = 0; i < frames; i++) Engine.Step(deltaTime); }

        // An asset: objects made by build get no lifecycle, are not in the scene and survive loads.
        public static GameObject Prefab(string path, Func<GameObject> build)
        {
            Engine.prefabDepth++;
            GameObject go;
            try { go = build(); }
            finally { Engine.prefabDepth--; }
            Resources.prefabs[path] = go;
            return go;
        }

        public static void SetKey(KeyCode key, bool down) => Input.Hold(key, down);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetButton(string name, bool down) => Input.Hold(name, down);
        public static void SetMouse(Vector3 position, bool button0 = false, bool button1 = false, bool button2 = false)
        {
            Input.mouseSetPosition = position;
            Input.Hold(0, button0); Input.Hold(1, button1); Input.Hold(2, button2);
        }
        public static void SetTouches(params Touch[] touches) => Input.touchesSet = touches ?? new Touch[0];
        public static void Seed(int seed) => Random.Seed(seed);

        public static void Reset()
        {
            Engine.Reset();
            Resources.prefabs.Clear();
            // Assets loaded before (settings the game caches in statics) count as destroyed, as in a fresh start.
            foreach (var o in Resources.cache.Values) if (!(o is null)) o.destroyed = true;
            Resources.cache.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            NetworkUp = false;
            QuitRequested = false;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            ResetHooks?.Invoke();
        }
    }
}
