// Stand-in for the Unity engine (UnityEngine.Events): UnityAction, UnityEvent. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Runtime listeners are not serialized, so Instantiate does not copy them (as in Unity).
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> calls;

        protected void Add(Delegate d) { if (d != null) (calls ?? (calls = new List<Delegate>())).Add(d); }
        protected void Remove(Delegate d) { if (calls != null) calls.Remove(d); }
        public void RemoveAllListeners() { calls?.Clear(); }
        // Listeners added or removed during Invoke take effect on the next Invoke.
        protected Delegate[] Calls => calls == null ? new Delegate[0] : calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction c in Calls) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls) c(arg0); }
    }
}
