// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs, Resources. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Application
    {
        internal static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                var path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string productName => Host.ProductName;
        public static string bundleIdentifier => Host.BundleIdentifier;

        /// <summary>
        /// This only prints the URL, where Unity opens it in the browser or store app.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);
        public static void Quit()
        {
            Console.Out.WriteLine("Application.Quit");
            // Unity ends the player here. This stub only prints and sets the host's QuitRequested
            // flag, so the calling code keeps running.
            Host.QuitRequested = true;
        }

        // No screen is rendered: a blank picture of the screen's size, written at the end of the frame as Unity does.
        static readonly List<string> captures = new List<string>();
        static Application() { Host.ResetHooks += captures.Clear; }
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
        /// <summary>
        /// superSize is ignored, where Unity scales the captured picture by it.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) =>
            captures.Add(Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename));

        internal static void WriteCaptures()
        {
            foreach (var path in captures) File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
            captures.Clear();
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    // Kept in PlayerPrefs.json under persistentDataPath, written on each change.
    public static class PlayerPrefs
    {
        static JObject data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static JObject Data
        {
            get
            {
                var path = FilePath;
                if (data == null || loadedFrom != path) data = File.Exists(loadedFrom = path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                return data;
            }
        }

        static void Set(string key, JValue value) { Data[key] = value; Save(); }
        static JToken Get(string key, JTokenType type) => Data.TryGetValue(key, out var v) && v.Type == type ? v : null;

        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue(value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
        public static int GetInt(string key, int defaultValue = 0) => (int?)Get(key, JTokenType.Integer) ?? defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => (float?)Get(key, JTokenType.Float) ?? defaultValue;
        public static string GetString(string key, string defaultValue = "") => (string)Get(key, JTokenType.String) ?? defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.RemoveAll(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, Data.ToString());
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Prefabs the host registered, then settings JSON files, then blank art placeholders; cached by path.
        public static Object Load(string path, Type type)
        {
            if (!prefabs.TryGetValue(path, out var go) || go == null)
            {
                if (!cache.TryGetValue(path, out var found) || found == null)
                {
                    found = LoadJson(path);
                    // Where Unity's Load gives null for a path with no asset, this stub creates
                    // and caches a blank instance of any concrete asset type. GameObject,
                    // Component, ScriptableObject and abstract types still get null.
                    if (found == null && typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !type.IsAbstract
                        && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                        found = cache[path] = (Object)Activator.CreateInstance(type, true);
                    if (found != null) found.name = path.Substring(path.LastIndexOf('/') + 1);
                }
                return type.IsInstanceOfType(found) ? found : null;
            }
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : type.IsInstanceOfType(go) ? go : null;
        }

        static Object LoadJson(string path)
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var json = JObject.Parse(File.ReadAllText(file));
            var className = (string)json["m_Script"];
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.FullName == className || t.Name == className);
            if (type == null) { Debug.LogError($"Resources.Load: no class {className} for {path}"); return null; }
            var asset = cache[path] = (Object)Activator.CreateInstance(type, true); // cached first, so references back to it resolve
            Serializer.Fill(asset, json);
            if (asset is ScriptableObject) { Messages.Call(asset, "Awake"); Messages.Call(asset, "OnEnable"); }
            return asset;
        }
    }
}
