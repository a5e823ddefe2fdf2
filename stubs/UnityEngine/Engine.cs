// Stand-in for the game engine's (UnityEngine) player loop: object registry, lifecycle messages, frames, Time, coroutines, Invoke, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop that the engine runs. The host (or a test) calls <see cref="Step"/> to run a frame;
    /// <see cref="Reset"/> gives a fresh engine.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame in this stub lasts exactly this long, whatever the wall-clock time, whereas
        /// Unity measures each frame's real duration, so deltaTime and unscaledDeltaTime vary
        /// there.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static List<GameObject> objects = new List<GameObject>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static List<(float at, Action run)> delayed = new List<(float, Action)>();
        static int loadDepth;
        static bool launched;
        internal static int currentScene = 1;

        /// <summary>Runs after the Update pass each frame (the tween engine hooks in here).</summary>
        public static event Action OnFrameUpdate;
        /// <summary>Runs at the end of each frame, after destroys (the scene manager loads scenes here).</summary>
        public static event Action OnEndOfFrame;
        /// <summary>Runs when the engine is reset, so stand-ins can drop their static state.</summary>
        public static event Action OnReset;

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects = new List<GameObject>(); behaviours = new List<Behaviour>();
            coroutines = new List<Coroutine>(); invokes = new List<InvokeEntry>();
            pendingDestroy = new List<(Object, float)>();
            delayed = new List<(float, Action)>();
            loadDepth = 0; currentScene = 1; launched = false;
            Time.ResetClock();
            OnReset?.Invoke();
        }

        internal static void Register(GameObject go) { go.sceneHandle = currentScene; objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed).ToList();
        /// <summary>Every live object of the scene and the DontDestroyOnLoad ones, active or not.</summary>
        public static IEnumerable<GameObject> AllObjects() => SceneObjects();
        public static IEnumerable<GameObject> RootObjects() => SceneObjects().Where(o => o.transform.parent == null && !o.isPrefab);
        internal static int RootIndex(GameObject go) => RootObjects().ToList().IndexOf(go);

        /// <summary>Makes an object a prefab asset: kept out of the scene, with no messages, until instantiated.</summary>
        public static GameObject MakePrefab(GameObject go) { go.isPrefab = true; objects.Remove(go); return go; }

        /// <summary>While loading, objects are built and their fields set before Awake/OnEnable run (as a scene file is).</summary>
        public static void BeginLoad() => loadDepth++;
        public static void EndLoad()
        {
            if (--loadDepth > 0) return;
            foreach (var go in RootObjects().ToList()) Activate(go);
        }
        internal static void EndLoadNoWake() => loadDepth--;
        internal static void WakeTree(GameObject go) { if (loadDepth == 0) Activate(go); }
        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) if (c is Behaviour b && !b.destroyed) Wake(b); else if (c is ParticleSystem ps) ps.AutoPlay();
            foreach (var ch in go.transform.children.ToList()) Activate(ch.gameObject);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Subtree(c.gameObject)) yield return g;
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject go) =>
            go == null ? null : Subtree(go).ToDictionary(g => g, g => g.activeInHierarchy);

        internal static void ApplyActivation(GameObject go, Dictionary<GameObject, bool> before)
        {
            if (before == null || loadDepth > 0) return;
            foreach (var g in Subtree(go).ToList())
            {
                bool was = before.TryGetValue(g, out var w) && w, now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (var c in g.components.ToList())
                {
                    if (c is ParticleSystem ps && now) ps.AutoPlay();
                    if (c is not Behaviour b || b.destroyed) continue;
                    if (now) Wake(b);
                    else if (b.enableCalled)
                    {
                        b.enableCalled = false;
                        StopCoroutine(b as MonoBehaviour, _ => true);
                        if (b is MonoBehaviour) Messages.Send(b, "OnDisable", null);
                    }
                }
            }
        }

        static void Wake(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (!behaviours.Contains(b)) behaviours.Add(b);
                if (b is MonoBehaviour) Messages.Send(b, "Awake", null);
                if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                if (b is MonoBehaviour) Messages.Send(b, "OnEnable", null);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && loadDepth == 0 && c.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (value && !b.enableCalled) { b.enableCalled = true; if (b is MonoBehaviour) Messages.Send(b, "OnEnable", null); }
            else if (!value && b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour) Messages.Send(b, "OnDisable", null); }
        }

        /// <summary>Runs one frame: Start, Update, invokes, coroutines, tweens, LateUpdate, end of frame, destroys.</summary>
        public static void Step()
        {
            Time.Advance();
            var live = behaviours.Where(b => !b.destroyed).ToList();
            foreach (var b in live)
                if (!b.started && b.isActiveAndEnabled && b is MonoBehaviour)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null);
                }
            // At launch the app gains focus once, as the engine tells every script.
            if (!launched) { launched = true; Broadcast("OnApplicationFocus", true); }
            // FixedUpdate runs exactly once per Step here, right before Update. In Unity it runs
            // on its own fixed timestep, so a frame can have zero, one or several FixedUpdate
            // calls.
            foreach (var b in live) if (Runs(b)) Messages.Send(b, "FixedUpdate", null);
            foreach (var b in live) if (Runs(b)) Messages.Send(b, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            OnFrameUpdate?.Invoke();
            RunDelayed();
            foreach (var b in live) if (Runs(b)) Messages.Send(b, "LateUpdate", null);
            RunCoroutines(true);
            RunDestroys();
            OnEndOfFrame?.Invoke();
        }
        static bool Runs(Behaviour b) => b.started && !b.destroyed && b.isActiveAndEnabled && b is MonoBehaviour;

        /// <summary>Sends a message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit...) to every active script.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (var b in behaviours.Where(b => !b.destroyed && b.isActiveAndEnabled && b is MonoBehaviour).ToList())
                Messages.Send(b, message, arg);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));
        static void RunDestroys()
        {
            var due = pendingDestroy.Where(p => p.at <= Time.time + 1e-6f).ToList();
            foreach (var p in due) { pendingDestroy.Remove(p); if (p.obj) DestroyNow(p.obj); }
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    var all = Subtree(go).ToList();
                    foreach (var g in all) foreach (var c in g.components.ToList()) if (c is Behaviour b) Teardown(b);
                    foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
                    go.transform.parent?.children.Remove(go.transform);
                    objects.RemoveAll(o => o.destroyed);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component comp:
                    if (comp is Behaviour bh) Teardown(bh);
                    comp.destroyed = true;
                    comp.gameObject?.components.Remove(comp);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
        static void Teardown(Behaviour b)
        {
            if (b.destroyed) return;
            if (b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour) Messages.Send(b, "OnDisable", null); }
            if (b.awoken && b is MonoBehaviour) Messages.Send(b, "OnDestroy", null);
            StopCoroutine(b as MonoBehaviour, _ => true);
            CancelInvoke(b as MonoBehaviour, null);
            b.destroyed = true;
            behaviours.Remove(b);
        }

        /// <summary>
        /// Destroys every object of the current scene but those kept with DontDestroyOnLoad, the last made first,
        /// so an OnDestroy may still keep an object made before it.
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (var go in RootObjects().Reverse().ToList()) if (!go.persistent) DestroyNow(go);
            pendingDestroy.RemoveAll(p => !p.obj);
            currentScene++;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method = null)
        {
            if (routine == null) return null;
            if (owner.gameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, method);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.startFrame == Time.frameCount && !endOfFrame && c.waiting == null) continue;
                if (!Ready(c, endOfFrame)) continue;
                Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waiting)
            {
                case null: return !endOfFrame && c.startFrame < Time.frameCount;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds w: return !endOfFrame && Time.time >= c.waitStart + w.seconds - 1e-5f;
                case WaitForSecondsRealtime w: return !endOfFrame && Time.unscaledTime >= c.waitStart + w.waitTime - 1e-5f;
                case Coroutine other: return !endOfFrame && other.done;
                case CustomYieldInstruction cy: return !endOfFrame && !cy.keepWaiting;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        static void Resume(Coroutine c)
        {
            while (true)
            {
                if (c.done) return;
                if (c.owner == null || c.owner.destroyed) { c.done = true; return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested && cur is not CustomYieldInstruction) { c.stack.Push(nested); continue; }
                c.waiting = cur;
                c.waitStart = cur is WaitForSecondsRealtime ? Time.unscaledTime : Time.time;
                c.startFrame = Time.frameCount;
                return;
            }
        }

        // ---- work of outside code (ad SDKs, the native bridge, services) that answers later ----
        /// <summary>Runs after this many seconds of unscaled time (an ad plays outside the game), in order; a reset drops it.</summary>
        internal static void After(float seconds, Action run) => delayed.Add((Time.unscaledTime + seconds, run));
        static void RunDelayed()
        {
            var due = delayed.Where(d => d.at <= Time.unscaledTime + 1e-5f).OrderBy(d => d.at).ToList();
            foreach (var d in due)
            {
                delayed.Remove(d);
                try { d.run(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- invoke ----
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time + 1e-5f < i.at) continue;
                if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, FrameTime);
                if (!i.owner.isActiveAndEnabled && i.rate >= 0) continue;
                Messages.Call(i.owner, i.method, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This advances by the fixed frame time in Advance rather than by real elapsed time as in
        /// Unity, so it always equals unscaledTime until a reset.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        /// <summary>
        /// The frame loop never reads this value, so changing it does not change how often
        /// FixedUpdate runs, unlike in Unity.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        /// <summary>
        /// This stub returns the scaled frame time. Unity returns the time of the latest fixed
        /// step, which can differ from Time.time within a frame.
        /// </summary>
        public static float fixedTime => time;
        /// <summary>
        /// No smoothing is applied here, unlike Unity, which returns a smoothed deltaTime. Since
        /// deltaTime is constant at a given timeScale, the two only match in this stub.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Nothing in this stub reads this value, so the per-frame delta is never capped by it. In
        /// Unity it clamps deltaTime on long frames.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 0.3333f;
        static float levelLoadTime;
        internal static void ResetClock() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0; frameCount = 0; timeScale = 1; }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float waitStart;
        internal int startFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner; root = routine; this.method = method; stack.Push(routine); startFrame = Time.frameCount;
        }
    }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Ready has no case for this type, so a coroutine yielding it resumes in the ordinary pass
    /// after Update on a later frame. In Unity it resumes after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        readonly float until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until - 1e-5f;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        /// <summary>
        /// Progress here takes only fixed values (0.5 while loading with activation allowed, 0.9
        /// with it held, 1 when done). Unity reports real loading progress.
        /// </summary>
        public float progress => done ? 1f : allowSceneActivation ? 0.5f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; completed?.Invoke(this); }
    }

    /// <summary>Instantiate: a deep clone of an object's hierarchy, with references inside it pointed at the copies.</summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy(); copy.ResetIdentity(); copy.name = original.name + "(Clone)"; return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.BeginLoad();
            GameObject clone;
            try
            {
                clone = CopyTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (var pair in map.ToList()) if (pair.Value is Component c && c is not Transform) Remap(c, map);
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                if (place.HasValue) { clone.transform.position = place.Value.pos; clone.transform.rotation = place.Value.rot; }
            }
            finally { Engine.EndLoadNoWake(); }
            WakeTree(clone);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            map[src] = go;
            if (!src.activeSelf) go.SetActiveSilently(false);
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component nc;
                if (c is Transform t)
                {
                    var nt = (Transform)Activator.CreateInstance(t.GetType(), true);
                    nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
                    if (t is RectTransform rt && nt is RectTransform nrt)
                    { nrt.anchorMin = rt.anchorMin; nrt.anchorMax = rt.anchorMax; nrt.pivot = rt.pivot; nrt.sizeDelta = rt.sizeDelta; }
                    go.SetTransform(nt);
                    nc = nt;
                }
                else
                {
                    nc = (Component)c.ShallowCopy();
                    nc.ResetIdentity();
                    nc.destroyed = false;
                    if (nc is Behaviour b) { b.awoken = b.started = b.enableCalled = false; }
                }
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.children)
            {
                var cc = CopyTree(ch.gameObject, map);
                cc.transform.ParentSilently(go.transform);
            }
            return go;
        }

        static void WakeTree(GameObject go) => Engine.WakeTree(go);

        static void Remap(object target, Dictionary<object, object> map)
        {
            for (var t = target.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    var v = f.GetValue(target);
                    var nv = Map(v, map, 0);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
            }
        }

        static object Map(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 6) return v;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate) return v;
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Map(na.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(Map(e, map, depth + 1));
                return list;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneRebound(map);
            if (type.IsClass && type.IsSerializable && !(v is IEnumerable))
            {
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Fields)) f.SetValue(copy, Map(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }
}
