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

        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);
        public static void Quit()
        {
            Console.Out.WriteLine("Application.Quit");
            Host.QuitRequested = true;
        }

        // No screen is rendered: writes a blank picture of the screen's size.
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
        public static void CaptureScreenshot(string filename, int superSize)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    // Kept in PlayerPrefs.json under persistentDataPath, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                var path = FilePath;
                if (data != null && loadedFrom == path) return data;
                data = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                        data[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
                            : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
                return data;
            }
        }

        static void Write()
        {
            var json = new JObject();
            foreach (var kv in Data) json[kv.Key] = kv.Value is int i ? new JValue(i) : kv.Value is float f ? new JValue(f) : new JValue((string)kv.Value);
            File.WriteAllText(FilePath, json.ToString());
        }

        static void Set(string key, object value) { Data[key] = value; Write(); }
        static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
        public static void Save() => Write();
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Prefabs the host registered, then settings JSON files, then blank art placeholders.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            if (!prefabs.TryGetValue(path, out var prefab) || prefab == null)
                prefab = null;
            Object found = prefab;
            if (found == null && cache.TryGetValue(path, out var cached) && cached != null) found = cached;
            if (found == null)
            {
                found = LoadJson(path);
                if (found == null && typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !type.IsAbstract
                    && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
                    && !typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    found = (Object)Activator.CreateInstance(type, true);
                    found.name = path.Substring(path.LastIndexOf('/') + 1);
                }
                if (found != null) cache[path] = found;
            }
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(found) ? found : null;
        }

        static Object LoadJson(string path)
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var json = JObject.Parse(File.ReadAllText(file));
            var className = (string)json["m_Script"];
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                    .FirstOrDefault(t => t.Name == className);
            if (type == null) { Debug.LogError($"Resources.Load: no class {className} for {path}"); return null; }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            cache[path] = asset; // before filling, so references back to it resolve
            Serializer.Fill(asset, json);
            if (asset is ScriptableObject) { Messages.Call(asset, "Awake"); Messages.Call(asset, "OnEnable"); }
            return asset;
        }
    }
}
