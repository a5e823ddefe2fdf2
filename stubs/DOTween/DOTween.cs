// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases, loops, callbacks and the per-frame tween engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Ease curves (values as in DOTween). Unset means the default ease, OutQuad.</summary>
    public enum Ease
    {
        /// <summary>
        /// This is only part of DOTween's list: its Quint, Circ, Elastic and Flash eases have no
        /// member here, and Evaluate turns any value it does not know into OutQuad.
        /// </summary>
        Unset = 0, Linear = 1,
        InSine = 2, OutSine = 3, InOutSine = 4, InQuad = 5, OutQuad = 6, InOutQuad = 7,
        InCubic = 8, OutCubic = 9, InOutCubic = 10, InQuart = 11, OutQuart = 12, InOutQuart = 13,
        InExpo = 17, OutExpo = 18, InOutExpo = 19, InBack = 26, OutBack = 27, InOutBack = 28,
        InBounce = 29, OutBounce = 30, InOutBounce = 31,
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    /// <summary>
    /// A tween or sequence. Its timeline runs from 0 to delay + duration * loops; <see cref="Goto"/> moves it to a point
    /// of that timeline, applying values and (moving forward) firing callbacks. A nested tween is driven by its sequence.
    /// </summary>
    public abstract class Tween
    {
        public object id;
        public string stringId;
        public TweenCallback onComplete;
        internal TweenCallback onStart, onUpdate, onStepComplete, onKill;
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, isPlaying = true, autoKill = true, speedBased;
        internal bool started, completed, fresh = true;
        internal float position;
        internal Sequence parent;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;
        internal bool HasCallbacks => onComplete != null || onStart != null || onUpdate != null || onStepComplete != null || onKill != null;

        /// <summary>Captures start values (tweeners). True when the target is gone.</summary>
        internal abstract bool Startup();
        /// <summary>Shows loop <paramref name="loop"/> at time <paramref name="to"/>, coming from <paramref name="from"/> (-1: the loop's
        /// start) or, when <paramref name="backward"/>, from later on. True when the target is gone.</summary>
        internal abstract bool Render(int loop, float from, float to, bool newLoop, bool backward);
        /// <summary>Puts back the values the tween had when it started.</summary>
        internal abstract bool RenderStart();

        int LoopAt(float t)
        {
            if (duration <= 0) return loops > 0 ? loops - 1 : 0;
            int k = (int)Math.Floor(t / duration);
            return loops > 0 ? Math.Min(k, loops - 1) : k;
        }

        internal bool Goto(float to)
        {
            float from = position;
            to = Math.Max(0, Math.Min(to, FullDuration));
            if (to < from)
            {
                position = to; completed = false;
                if (!started) return false;
                fresh = to <= delay;
                if (to < delay) return RenderStart();
                int k = LoopAt(to - delay);
                return Render(k, -1, to - delay - k * duration, false, true);
            }
            if (completed || to < delay) { position = to; return false; }
            position = to;
            if (!started)
            {
                started = true;
                if (Startup()) return true;
                TweenManager.Call(onStart);
                if (!active) return false;
            }
            float tf = Math.Max(0, from - delay), tt = to - delay;
            int kf = LoopAt(tf), kt = LoopAt(tt);
            bool done = to >= FullDuration;
            for (int k = kf; k <= kt; k++)
            {
                float a = k == kf && !fresh ? tf - k * duration : -1;
                float b = k == kt && !done ? tt - k * duration : duration;
                fresh = false;
                if (Render(k, a, b, k > kf, false)) return true;
                if (!active) return false;
                if (k < kt || done) { TweenManager.Call(onStepComplete); if (!active) return false; }
            }
            TweenManager.Call(onUpdate);
            if (!active || !done || position < FullDuration) return false;
            completed = true;
            if (parent == null) isPlaying = false;
            TweenManager.Call(onComplete);
            if (active && completed && autoKill && parent == null) Kill(false);
            return false;
        }

        /// <summary>Back to the start of the timeline, values included.</summary>
        internal bool Rewind()
        {
            bool gone = started && RenderStart();
            position = 0; fresh = true; completed = false;
            return gone;
        }

        internal void Complete(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0) return;
            bool muted = TweenManager.muteSequenceCallbacks;
            TweenManager.muteSequenceCallbacks = !withCallbacks;
            try { if (Goto(FullDuration)) KillSilently(); }
            finally { TweenManager.muteSequenceCallbacks = muted; }
        }

        internal void Kill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete) Complete(false);
            if (!active) return;
            Deactivate();
            TweenManager.Call(onKill);
        }

        internal void KillSilently() { if (active) Deactivate(); }

        internal virtual void Deactivate() { active = false; isPlaying = false; TweenManager.tweens.Remove(this); }

        internal bool TargetGone => target is UnityEngine.Object o && !o;
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tweener from the getter's value (read when the tween starts) to an end value.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T> endFromStart;
        internal Func<T, T, float> distance;
        T start, end;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T> endFromStart = null)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end;
            this.duration = duration; this.lerp = lerp; this.endFromStart = endFromStart;
            TweenManager.tweens.Add(this);
        }

        internal override bool Startup()
        {
            if (TargetGone) return true;
            try { start = getter(); } catch (Exception e) { return TweenManager.SafeModeKill(e); }
            if (endFromStart != null) end = endFromStart(start);
            if (speedBased && parent == null && distance != null) duration = duration > 0 ? distance(start, end) / duration : 0;
            return false;
        }

        internal override bool Render(int loop, float from, float to, bool newLoop, bool backward)
        {
            float f = duration > 0 ? to / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            float e = Eases.Evaluate(ease, f);
            if (loopType == LoopType.Incremental) e += loop;
            return Apply(e);
        }

        internal override bool RenderStart() => Apply(Eases.Evaluate(ease, 0));

        bool Apply(float e)
        {
            if (TargetGone) return true;
            try { setter(lerp(start, end, e)); } catch (Exception ex) { return TweenManager.SafeModeKill(ex); }
            return false;
        }
    }

    /// <summary>A timeline of nested tweens and callbacks, placed with Append/Join/Insert/AppendInterval/InsertCallback.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float lastInsert;

        internal Sequence() { ease = Ease.Linear; TweenManager.tweens.Add(this); }

        internal Sequence Add(float at, Tween t, TweenCallback callback)
        {
            if (started) return this;
            if (t != null)
            {
                if (!t.active || t.parent != null || t == this) return this;
                TweenManager.tweens.Remove(t);
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                duration = Math.Max(duration, at + t.FullDuration);
            }
            else duration = Math.Max(duration, at);
            items.Add(new Item { at = at, tween = t, callback = callback });
            lastInsert = at;
            return this;
        }
        internal Sequence Append(Tween t) => Add(duration, t, null);
        internal Sequence Join(Tween t) => Add(lastInsert, t, null);
        internal Sequence AppendInterval(float interval)
        {
            if (started) return this;
            lastInsert = duration; duration += interval;
            return this;
        }

        internal override bool Startup()
        {
            var sorted = items.OrderBy(i => i.at).ToList();   // stable: same time keeps the order of insertion
            items.Clear(); items.AddRange(sorted);
            return false;
        }

        float Inner(float x) => duration > 0 ? Eases.Evaluate(ease, x / duration) * duration : x;

        internal override bool Render(int loop, float from, float to, bool newLoop, bool backward)
        {
            bool yoyoBack = loopType == LoopType.Yoyo && loop % 2 == 1;
            if (newLoop && loopType != LoopType.Yoyo && RenderStart()) return true;
            float tb = Inner(yoyoBack ? duration - to : to);
            float ta = from < 0 ? -1 : Inner(yoyoBack ? duration - from : from);
            if (backward != yoyoBack)
            {
                // Time runs backwards inside: later items first, no callbacks.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var it = items[i];
                    if (it.tween != null && it.tween.started && it.tween.Goto(Math.Max(0, tb - it.at)) && Fail(it)) return true;
                    if (!active) return false;
                }
                return false;
            }
            for (int i = 0; i < items.Count; i++)
            {
                var it = items[i];
                if (it.callback != null)
                {
                    if (it.at > ta && it.at <= tb && !backward && !TweenManager.muteSequenceCallbacks) TweenManager.Call(it.callback);
                }
                // At the sequence's end every nested tween ends too (at + length - at can round below length).
                else if (tb >= it.at && it.tween.Goto(duration - tb < 1e-4f ? Math.Max(tb - it.at, it.tween.FullDuration) : tb - it.at))
                {
                    if (Fail(it)) return true;
                    i--;
                }
                if (!active) return false;
            }
            return false;
        }

        internal override bool RenderStart()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].tween != null && items[i].tween.Rewind() && Fail(items[i])) return true;
            return false;
        }

        /// <summary>A nested tween lost its target: it leaves the sequence, or the whole sequence dies if nothing else is in it.</summary>
        bool Fail(Item it)
        {
            if (items.Count == 1 && !HasCallbacks) return true;
            it.tween.active = false;
            items.Remove(it);
            return false;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var it in items) it.tween?.Deactivate();
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new ValueTweener<float>(null, () => getter(), v => setter(v), endValue, duration, Lerps.Float) { distance = Lerps.FloatDistance };

        /// <summary>Kills the running tweens whose target, id or stringId is <paramref name="targetOrId"/>.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenManager.Find(targetOrId);
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var all = TweenManager.tweens.ToList();
            foreach (var t in all) t.Kill(complete);
            return all.Count;
        }

        /// <summary>
        /// This is internal here, while DOTween.Complete is public in the library.
        /// </summary>
        internal static int Complete(object targetOrId, bool withCallbacks = false)
        {
            var found = TweenManager.Find(targetOrId).Where(t => t.loops >= 0 && !t.completed).ToList();
            foreach (var t in found) t.Complete(withCallbacks);
            return found.Count;
        }
    }

    /// <summary>Runs the top-level tweens once a frame with the engine's time.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static bool muteSequenceCallbacks;

        static TweenManager()
        {
            // Tweens advance on Engine.OnFrameUpdate here, while DOTween drives them from the
            // Update of a component on its own GameObject.
            Engine.OnFrameUpdate += Update;
            Engine.OnReset += () => { foreach (var t in tweens.ToList()) t.KillSilently(); tweens.Clear(); };
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !t.isPlaying || t.parent != null) continue;
                if (t.TargetGone) { t.KillSilently(); continue; }
                // Each tween advances by the scaled Time.deltaTime. DOTween also offers unscaled
                // time through SetUpdate, plus DOTween.timeScale and a per-tween timeScale, and
                // none of these exist here.
                if (t.Goto(t.position + Time.deltaTime)) t.KillSilently();
            }
        }

        internal static List<Tween> Find(object targetOrId) =>
            tweens.Where(t => t.active && (targetOrId is string s
                ? t.stringId == s || Equals(t.id, s)
                : ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))).ToList();

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("An error inside a tween callback was taken care of (" + e.Message + ")\n" + e); }
        }

        internal static bool SafeModeKill(Exception e)
        {
            Debug.LogWarning("Target or field is missing/null, the tween was killed (" + e.Message + ")");
            return true;
        }
    }

    internal static class Lerps
    {
        internal static float Float(float a, float b, float t) => a + (b - a) * t;
        internal static Vector3 Vector3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        internal static Color Color(Color a, Color b, float t) => a + (b - a) * t;
        internal static float FloatDistance(float a, float b) => Math.Abs(b - a);
        internal static float Vector3Distance(Vector3 a, Vector3 b) => (b - a).magnitude;
    }

    internal static class Eases
    {
        const float S = 1.70158f, PI = (float)Math.PI;

        internal static float Evaluate(Ease ease, float t)
        {
            t = Math.Max(0, Math.Min(1, t));
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 + 4 * (t - 1) * (t - 1) * (t - 1);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1 - (t - 1) * (t - 1) * (t - 1) * (t - 1);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return t;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InBack: return t * t * ((S + 1) * t - S);
                case Ease.OutBack: { float u = t - 1; return u * u * ((S + 1) * u + S) + 1; }
                case Ease.InOutBack:
                {
                    const float s2 = S * 1.525f;
                    float u = 2 * t;
                    if (u < 1) return 0.5f * u * u * ((s2 + 1) * u - s2);
                    u -= 2;
                    return 0.5f * (u * u * ((s2 + 1) * u + s2) + 2);
                }
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - OutBounce(1 - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
                default: return t * (2 - t);   // OutQuad, the default ease
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    /// <summary>Settings and callbacks, chained on a tween while it is made.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, t?.loopType ?? LoopType.Restart);
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // DOTween ignores SetLoops once the tween has started. Here only a nested tween is
            // left alone, so a started top-level tween still takes the new loop count and loop
            // type.
            if (t == null || t.parent != null) return t;
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.parent == null && !t.started) t.delay = Math.Max(0, delay);
            return t;
        }
        public static T SetSpeedBased<T>(this T t) where T : Tween => t.SetSpeedBased(true);
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            if (t != null && !(t is Sequence)) t.speedBased = isSpeedBased;
            return t;
        }
        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null) { t.id = objectId; if (objectId is string s) t.stringId = s; }
            return t;
        }
        /// <summary>
        /// DOTween's OnPlay, OnPause, OnRewind and OnWaypointChange have no counterpart among
        /// these.
        /// </summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s?.Append(t);
        public static Sequence Join(this Sequence s, Tween t) => s?.Join(t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s?.Add(atPosition, t, null);
        public static Sequence AppendInterval(this Sequence s, float interval) => s?.AppendInterval(interval);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) =>
            callback == null ? s : s?.Add(atPosition, null, callback);
    }

    /// <summary>Control of a running tween. A nested tween is controlled through its sequence only.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null && !t.completed) t.isPlaying = true;
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            if (t.Rewind()) { t.KillSilently(); return; }
            if (!includeDelay) t.position = t.delay;
            t.isPlaying = true;
        }
    }
}
