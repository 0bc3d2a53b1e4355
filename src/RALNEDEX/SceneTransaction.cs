namespace RALNEDEX
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Values handed from one scene to the next, kept on an object that survives scene loads.
    /// </summary>
    public class SceneTransaction : MonoBehaviour
    {
        private static SceneTransaction instance;
        private Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Created on first use on its own DontDestroyOnLoad object.
        /// </summary>
        public static SceneTransaction Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("SceneTransaction");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<SceneTransaction>();
                }
                return instance;
            }
        }

        public void Put(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Values are kept after reading; a missing key or a value of another type gives
        /// defaultValue.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }
    }
}
