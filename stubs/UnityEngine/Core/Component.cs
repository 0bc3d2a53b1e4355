// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour. Not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectValue;
        // Lifecycle state kept by the engine.
        [NonSerialized] internal bool awoken, enabledState, started;

        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue?.transform;
        public override string name { get => gameObjectValue?.name; set => gameObjectValue.name = value; }
        public string tag { get => gameObjectValue.tag; set => gameObjectValue.tag = value; }
        public bool CompareTag(string tag) => gameObjectValue.CompareTag(tag);

        public Component GetComponent(Type type) => gameObjectValue.GetComponent(type);
        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
        public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectValue.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInChildren<T>() => gameObjectValue.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectValue.GetComponentsInChildren<T>(false);
        public T GetComponentInParent<T>() => gameObjectValue.GetComponentInParent<T>(false);

        public void SendMessage(string methodName) => gameObjectValue.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectValue.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectValue.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (gameObjectValue != null && !gameObjectValue.deferred) Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObjectValue != null && gameObjectValue.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.Invoke(this, methodName, value) as IEnumerator;
            if (routine == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return Coroutine.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(c => c.owner == this && c.root == routine);
        public void StopCoroutine(Coroutine routine) => Coroutine.Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Coroutine.Stop(c => c.owner == this && c.methodName == methodName);
        public void StopAllCoroutines() => Coroutine.Stop(c => c.owner == this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, due = Time.time + time });
        public void CancelInvoke() => Engine.invokes.RemoveAll(t => t.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(t => t.owner == this && t.method == methodName);
    }
}
