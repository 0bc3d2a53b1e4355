// Stand-in for the Unity engine (UnityEngine): GameObject. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, dontDestroy, isAsset, deferred;
        string tagValue = "Untagged";
        Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        // noActivation: no lifecycle until the engine activates it (clones); a Transform type first picks the transform's type.
        internal GameObject(string name, bool noActivation, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.prefabDepth > 0;
            deferred = noActivation || Engine.sceneBuilding;
            Engine.Register(this);
            var t = types.Length > 0 && typeof(Transform).IsAssignableFrom(types[0]) ? types[0] : typeof(Transform);
            transformValue = (Transform)Activator.CreateInstance(t, true);
            Attach(transformValue);
            foreach (var type in types.Skip(t == types.FirstOrDefault() ? 1 : 0)) AddComponent(type);
        }

        public Transform transform => transformValue;
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any string, while Unity throws when the tag is not defined in the
        /// project's tags.
        /// </summary>
        public string tag { get => tagValue; set => tagValue = value; }
        /// <summary>
        /// This stub accepts any int, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => tagValue == tag;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.RefreshHierarchy(this);
        }

        internal void Attach(Component c)
        {
            c.gameObjectValue = this;
            if (c is Transform t) transformValue = t;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in rc.Types)
                    if (GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!deferred) Engine.Refresh(c);
            return c;
        }
        // Unity swaps the Transform for a RectTransform when a UI component needs one.
        Transform ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(transformValue)) return transformValue;
            var old = transformValue;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObjectValue = this;
            old.MoveTo(t);
            components[components.IndexOf(old)] = t;
            old.destroyed = true;
            return transformValue = t;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        IEnumerable<Component> Live => components.Where(c => !c.destroyed);
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => Live.Where(type.IsInstanceOfType).ToArray();
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();

        // Self first, then children depth first; inactive objects skipped unless asked.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            Tree(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parent)
                if ((includeInactive || t.gameObject.activeInHierarchy) && t.GetComponent(type) is Component c) return c;
            return null;
        }
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var b in Live.OfType<MonoBehaviour>().ToArray())
                    received |= Messages.Send(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        /// <summary>
        /// This stub matches the name exactly, while Unity's GameObject.Find also reads a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// An undefined tag gives an empty array in this stub, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tagValue == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }
}
