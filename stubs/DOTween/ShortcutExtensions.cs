// Stand-in for DOTween (DG.Tweening): the shortcut tweens on engine objects (Transform, SpriteRenderer, UI Graphic/Image) and DOComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static ValueTweener<Vector3> V3(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping,
            Func<Vector3, Vector3> endFromStart = null) =>
            new ValueTweener<Vector3>(t, get, v => set(snapping ? Snap(v) : v), end, duration, Lerps.Vector3, endFromStart)
            { distance = Lerps.Vector3Distance };

        static ValueTweener<float> F(Transform t, Func<float> get, Action<float> set, float end, float duration, bool snapping) =>
            new ValueTweener<float>(t, get, v => set(snapping ? (float)Math.Round(v) : v), end, duration, Lerps.Float) { distance = Lerps.FloatDistance };

        static Vector3 Snap(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

        // ---- position ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            V3(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            F(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            F(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

        /// <summary>Moves by an offset, adding to whatever other tweens do to the position meanwhile.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            return V3(target, () => applied, v => { target.position += v - applied; applied = v; }, byValue, duration, snapping);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            return V3(target, () => applied, v => { target.localPosition += v - applied; applied = v; }, byValue, duration, snapping);
        }

        /// <summary>Follows the waypoints from the current position (Linear or Catmull-Rom, each segment taking the same time).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // Each segment here takes the same share of the duration whatever its length, whereas
            // DOTween moves along a path at constant speed; pathMode, resolution and gizmoColor
            // are ignored in this stub.
            Vector3[] pts = null;
            return F(target, () =>
            {
                pts = new Vector3[path.Length + 1];
                pts[0] = target.position;
                Array.Copy(path, 0, pts, 1, path.Length);
                return 0f;
            }, f => target.position = PathPoint(pts, f, pathType), 1f, duration, false);
        }

        static Vector3 PathPoint(Vector3[] p, float f, PathType type)
        {
            int n = p.Length - 1;
            if (n < 1) return p[0];
            float s = Math.Max(0, Math.Min(1, f)) * n;
            int i = Math.Min((int)s, n - 1);
            float u = s - i;
            if (type == PathType.Linear) return p[i] + (p[i + 1] - p[i]) * u;
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, n)];
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }

        // ---- rotation ----
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            switch (mode)
            {
                case RotateMode.WorldAxisAdd:
                case RotateMode.LocalAxisAdd:
                {
                    Quaternion from = Quaternion.identity;
                    bool world = mode == RotateMode.WorldAxisAdd;
                    return V3(target, () => { from = world ? target.rotation : target.localRotation; return Vector3.zero; },
                        v => { if (world) target.rotation = Quaternion.Euler(v) * from; else target.localRotation = from * Quaternion.Euler(v); },
                        endValue, duration, false);
                }
                case RotateMode.FastBeyond360:
                    return V3(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, false);
                default:   // the shortest way round on each axis
                    return V3(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, false,
                        s => new Vector3(s.x + DeltaAngle(s.x, endValue.x), s.y + DeltaAngle(s.y, endValue.y), s.z + DeltaAngle(s.z, endValue.z)));
            }
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180) d -= 360; else if (d <= -180) d += 360;
            return d;
        }

        // ---- scale ----
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            V3(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            F(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, false);

        // ---- punch and shake: an oscillation that dies out and leaves the value where it started ----
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            // The elasticity argument is ignored here, unlike DOTween, where it sets how far the
            // value swings back past its starting position.
            Vector3 from = Vector3.zero;
            return F(target, () => { from = target.localPosition; return 0f; }, f =>
            {
                var p = from + punch * ((float)Math.Sin(f * Math.PI * Math.Max(1, vibrato)) * (1 - f));
                target.localPosition = snapping ? Snap(p) : p;
            }, 1f, duration, false);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true)
        {
            // The randomness argument is ignored in this stub, so the shake directions follow a
            // fixed sequence instead of DOTween's random ones.
            Vector3 from = Vector3.zero;
            return F(target, () => { from = target.localPosition; return 0f; }, f =>
            {
                var p = from + Shake(f, strength, vibrato, fadeOut);
                target.localPosition = snapping ? Snap(p) : p;
            }, 1f, duration, false);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // Here too randomness is ignored and the shake directions come in a fixed order.
            Vector3 from = Vector3.one;
            return F(target, () => { from = target.localScale; return 0f; },
                f => target.localScale = from + Shake(f, strength, vibrato, fadeOut), 1f, duration, false);
        }

        /// <summary>A shake offset: a new direction each vibration (golden-angle steps), zero at the start and the end.</summary>
        static Vector3 Shake(float f, float strength, int vibrato, bool fadeOut)
        {
            f = Math.Max(0, Math.Min(1, f));
            float steps = f * Math.Max(1, vibrato), k = (float)Math.Floor(steps);
            float amp = strength * (float)Math.Sin((steps - k) * Math.PI) * (fadeOut ? 1 - f : 1);
            double angle = k * 2.39996;
            return new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0) * amp;
        }

        // ---- control ----
        /// <summary>Completes the running tweens that have this component as their target.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.Color);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            new ValueTweener<float>(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerps.Float);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.Color);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            new ValueTweener<float>(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerps.Float);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            new ValueTweener<float>(target, () => target.fillAmount, v => target.fillAmount = v, Math.Max(0, Math.Min(1, endValue)), duration, Lerps.Float);
    }
}
