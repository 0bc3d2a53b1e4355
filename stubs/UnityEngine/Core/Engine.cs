// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle, destruction and scene loading. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    static class Engine
    {
        internal const int PhaseNone = -1, PhaseFixed = 0, PhaseUpdate = 1, PhaseCoroutines = 2, PhaseLate = 3, PhaseGUI = 4, PhaseEndOfFrame = 5, PhaseEnd = 6;
        internal static int phase = PhaseNone;
        internal static int prefabDepth;
        internal static bool sceneBuilding;
        internal static readonly List<GameObject> objects = new List<GameObject>(), assets = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1, pendingScene = -1;

        internal class Timer { public MonoBehaviour owner; public string method; public float due; }

        internal static void Register(GameObject g) => (g.isAsset ? assets : objects).Add(g);
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToArray();

        // Brings one component's Awake / OnEnable / OnDisable state in line with its object and enabled flag.
        internal static void Refresh(Component c)
        {
            var go = c.gameObjectValue;
            if (c.destroyed || go == null || go.isAsset || go.deferred) return;
            if (!(c is MonoBehaviour b)) { c.awoken |= go.activeInHierarchy; return; }
            if (go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
                if (b.destroyed) return;
            }
            bool want = go.activeInHierarchy && b.enabled;
            if (want && !b.enabledState) { b.enabledState = true; Messages.Call(b, "OnEnable"); }
            else if (!want && b.enabledState) { b.enabledState = false; Messages.Call(b, "OnDisable"); }
        }

        internal static void RefreshHierarchy(GameObject g)
        {
            if (g.destroyed || g.isAsset || g.deferred) return;
            if (!g.activeInHierarchy) Coroutine.Stop(c => c.owner.gameObjectValue == g);
            foreach (var c in g.components.ToArray()) Refresh(c);
            foreach (var child in g.transform.children.ToArray()) RefreshHierarchy(child.gameObject);
        }

        // Makes objects created without lifecycle (scene build, clones) live: Awake and OnEnable as for new objects.
        internal static void Activate(List<GameObject> created)
        {
            foreach (var g in created) g.deferred = false;
            foreach (var g in created)
                if (g.transform.parent == null || !created.Contains(g.transform.parent.gameObject)) RefreshHierarchy(g);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            var all = o is GameObject g ? g.Tree(true).ToList() : new List<GameObject>();
            foreach (var c in o is Component oc ? new[] { oc } : all.SelectMany(x => x.components).ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (b.enabledState) { b.enabledState = false; Messages.Call(b, "OnDisable"); }
                    Coroutine.Stop(x => x.owner == b);
                    invokes.RemoveAll(t => t.owner == b);
                    if (b.awoken) Messages.Call(b, "OnDestroy");
                }
                c.destroyed = true;
                if (o == c) c.gameObjectValue.components.Remove(c);
            }
            if (o is ScriptableObject) { Messages.Call(o, "OnDisable"); Messages.Call(o, "OnDestroy"); }
            (o as GameObject)?.transform.Detach();
            foreach (var x in all) { x.destroyed = true; objects.Remove(x); assets.Remove(x); }
            o.destroyed = true;
        }

        static void Each(string message)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || g.deferred || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || !b.enabledState || b.destroyed) continue;
                    if (!b.started)
                    {
                        if (phase > PhaseUpdate) continue; // Start comes before the first Update, next frame at the latest
                        Start(b);
                    }
                    if (message != null && b.enabledState && !b.destroyed) Messages.Call(b, message);
                }
            }
        }

        static void Start(MonoBehaviour b)
        {
            b.started = true;
            if (Messages.Call(b, "Start") is System.Collections.IEnumerator routine && b.gameObjectValue.activeInHierarchy)
                b.StartCoroutine(routine);
        }

        internal static void Step(float dt)
        {
            LoadPendingScene(); // asked for between frames (a tap): done before this frame, as Unity ends the tap's frame with it
            Time.Advance(dt);
            Input.NextFrame();
            phase = PhaseFixed;
            Each(null);
            while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                try { Each("FixedUpdate"); Coroutine.Tick(PhaseFixed); }
                finally { Time.inFixed = false; }
            }
            phase = PhaseUpdate;
            Each("Update");
            phase = PhaseCoroutines;
            Coroutine.Tick(PhaseCoroutines);
            RunInvokes();
            phase = PhaseLate;
            Each("LateUpdate");
            phase = PhaseGUI;
            Each("OnGUI");
            phase = PhaseEndOfFrame;
            Application.WriteCaptures();
            Coroutine.Tick(PhaseEndOfFrame);
            phase = PhaseEnd;
            // Objects passed to Destroy are removed only here, after the end-of-frame phase, so
            // end-of-frame coroutines still see them. Unity destroys them after the Update loop
            // and before rendering. Each round also picks up destroys that OnDestroy handlers
            // queue with a due time already reached, for at most 100 rounds.
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroys.Where(p => p.due <= Time.time).ToList();
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.due <= Time.time);
                foreach (var p in due) DestroyNow(p.obj);
            }
            LoadPendingScene();
            phase = PhaseNone;
        }

        static void LoadPendingScene()
        {
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
        }

        static void RunInvokes()
        {
            foreach (var t in invokes.Where(t => t.due <= Time.time).ToArray())
                if (invokes.Remove(t) && !t.owner.destroyed) Messages.Call(t.owner, t.method);
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void LoadScene(int index)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
            activeScene = index;
            Time.timeSinceLevelLoad = 0f;
            var before = new HashSet<GameObject>(objects);
            sceneBuilding = true;
            try { scenes[index].build?.Invoke(); }
            finally { sceneBuilding = false; }
            Activate(objects.Where(g => !before.Contains(g)).ToList());
        }

        internal static void Reset()
        {
            foreach (var g in objects.Concat(assets).ToArray())
                if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); assets.Clear(); pendingDestroys.Clear(); invokes.Clear(); scenes.Clear();
            Coroutine.running.Clear();
            activeScene = pendingScene = -1;
            prefabDepth = 0;
            sceneBuilding = false;
        }
    }

    // Copies objects as Unity's serializer does for Instantiate.
    static class Cloner
    {
        class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) => ReferenceEquals(a, b);
            public int GetHashCode(Object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(new RefEq());
            var created = new List<GameObject>();
            var root = CopyTree(src, map, created);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) Serializer.CopyFields(c, pair.Value, map, 0);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (parent != null) t.AttachTo(parent);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent == null || worldStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            if (!Engine.sceneBuilding) Engine.Activate(created);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var dst = new GameObject(src.name, true, src.transform.GetType()) { tag = src.tag, layer = src.layer };
            dst.activeSelfValue = src.activeSelfValue;
            created.Add(dst);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map, created).transform.AttachTo(dst.transform);
            return dst;
        }
    }
}
