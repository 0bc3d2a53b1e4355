// Stand-in for the Unity engine (UnityEngine): coroutines, yield instructions and script message dispatch. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Like Unity's: an IEnumerator that keeps the coroutine waiting while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame, waitPhase;
        float waitUntil;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(Func<Coroutine, bool> match)
        {
            foreach (var c in running.Where(match).ToArray()) c.done = true;
            running.RemoveAll(c => c.done);
        }

        // Resumes every coroutine waiting for this phase.
        internal static void Tick(int phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                if (c.Ready(phase)) c.Advance();
            }
            running.RemoveAll(c => c.done);
        }

        bool Ready(int phase)
        {
            bool later = Time.frameCount > waitFrame;
            switch (wait)
            {
                case WaitForEndOfFrame _: return phase == Engine.PhaseEndOfFrame && (later || waitPhase < Engine.PhaseEndOfFrame);
                // A coroutine can only resume on a frame after the one it yielded in. So one that
                // yields this during a fixed step skips any further fixed steps in that frame.
                // Unity resumes it after the very next FixedUpdate, even within the same frame.
                case WaitForFixedUpdate _: return phase == Engine.PhaseFixed && later;
                case Coroutine other: return phase == Engine.PhaseCoroutines && other.done;
                case WaitForSeconds _: return phase == Engine.PhaseCoroutines && later && Time.time >= waitUntil;
                default: return phase == Engine.PhaseCoroutines && later;
            }
        }

        void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                waitFrame = Time.frameCount;
                waitPhase = Engine.phase;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }
    }

    // Finds script methods by name (any access, declared in the class or its bases) and calls them.
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(type, name)] = m;
        }

        // Calls the method; returns its result (null if missing or failed).
        internal static object Invoke(object target, string name, object value)
        {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogError($"Failed to call function {name} of class {target.GetType().Name}: {ex.Message}"); }
            return null;
        }

        internal static object Call(object target, string name) => Invoke(target, name, null);

        internal static bool Send(object target, string name, object value)
        {
            if (Find(target.GetType(), name) == null) return false;
            Invoke(target, name, value);
            return true;
        }
    }
}
