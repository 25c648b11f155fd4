// Stand-in for Demigiant's DOTween (DG.Tweening): the Transform shortcut tweens the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static TweenerCore<T> Core<T>(object target, DOGetter<T> g, DOSetter<T> s, T end, float d, Func<TweenerCore<T>, float, T> eval)
        {
            var t = new TweenerCore<T>(g, s, end, d, eval);
            t.target = target;
            return t;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float e) => a + (b - a) * e;
        static Vector3 Snap(Vector3 v, bool snap) => snap ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Rand() => UnityEngine.Random.Range(-1f, 1f);

        public static TweenerCore<Vector3> DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false) =>
            Core(tr, () => tr.position, v => tr.position = v, endValue, duration, (t, e) => Snap(Lerp(t.startValue, t.endValue, e), snapping));

        public static TweenerCore<Vector3> DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false) =>
            Core(tr, () => tr.localPosition, v => tr.localPosition = v, endValue, duration, (t, e) => Snap(Lerp(t.startValue, t.endValue, e), snapping));

        public static TweenerCore<Vector3> DOScale(this Transform tr, Vector3 endValue, float duration) =>
            Core(tr, () => tr.localScale, v => tr.localScale = v, endValue, duration, (t, e) => Lerp(t.startValue, t.endValue, e));

        public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(tr, false, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(tr, true, endValue, duration, mode);

        static Tweener Rotate(Transform tr, bool local, Vector3 end, float duration, RotateMode mode)
        {
            DOGetter<Quaternion> g = local ? () => tr.localRotation : () => tr.rotation;
            DOSetter<Quaternion> s = local ? q => tr.localRotation = q : q => tr.rotation = q;
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    return Core(tr, g, s, Quaternion.identity, duration, (t, e) => t.startValue * Quaternion.Euler(end * e));
                default:
                    return Core(tr, g, s, Quaternion.Euler(end), duration, (t, e) => Quaternion.Slerp(t.startValue, t.endValue, e));
            }
        }

        public static TweenerCore<Quaternion> DORotateQuaternion(this Transform tr, Quaternion endValue, float duration) =>
            Core(tr, () => tr.rotation, q => tr.rotation = q, endValue, duration, (t, e) => Quaternion.Slerp(t.startValue, t.endValue, e));

        public static TweenerCore<Quaternion> DOLookAt(this Transform tr, Vector3 towards, float duration)
        {
            var tw = tr.DORotateQuaternion(Quaternion.identity, duration);
            tw.startup = t => t.endValue = towards - tr.position == Vector3.zero ? t.startValue : Quaternion.LookRotation(towards - tr.position);
            return tw;
        }

        /// <summary>
        /// DOTween's DOJump returns a Sequence; this stub returns one tweener that adds the arc to
        /// a straight move.
        /// </summary>
        public static TweenerCore<Vector3> DOJump(this Transform tr, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Jump(tr, false, endValue, jumpPower, numJumps, duration, snapping);

        public static TweenerCore<Vector3> DOLocalJump(this Transform tr, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Jump(tr, true, endValue, jumpPower, numJumps, duration, snapping);

        static TweenerCore<Vector3> Jump(Transform tr, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            int n = Math.Max(1, numJumps);
            DOGetter<Vector3> g = local ? () => tr.localPosition : () => tr.position;
            DOSetter<Vector3> s = local ? v => tr.localPosition = v : v => tr.position = v;
            return Core(tr, g, s, endValue, duration, (t, e) =>
            {
                float u = e >= 1 ? 0 : e * n - MathF.Floor(e * n);
                return Snap(Lerp(t.startValue, t.endValue, e) + Vector3.up * (4 * jumpPower * u * (1 - u)), snapping);
            });
        }

        /// <summary>
        /// pathType is ignored here and the path is always followed in straight segments, while
        /// DOTween also draws curved paths.
        /// </summary>
        public static TweenerCore<Vector3> DOPath(this Transform tr, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            var points = new List<Vector3>();
            var lengths = new List<float>();
            TweenerCore<Vector3> tw = null;
            tw = Core(tr, () => tr.position, v =>
            {
                Vector3 dir = v - tr.position;
                tr.position = v;
                if (tw.lookAt && dir.sqrMagnitude > 1e-12f) tr.rotation = Quaternion.LookRotation(dir);
            }, path[path.Length - 1], duration, (t, e) =>
            {
                float d = e * lengths[lengths.Count - 1];
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < d) i++;
                float seg = lengths[i] - lengths[i - 1];
                return seg <= 0 ? points[i] : Lerp(points[i - 1], points[i], (d - lengths[i - 1]) / seg);
            });
            tw.startup = t =>
            {
                points.Add(t.startValue);
                points.AddRange(path);
                lengths.Add(0);
                for (int i = 1; i < points.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]));
            };
            return tw;
        }

        static float Punch(float e, int vibrato, float elasticity)
        {
            float s = MathF.Sin(e * MathF.PI * Math.Max(1, vibrato));
            return (1 - e) * (s < 0 ? s * Math.Clamp(elasticity, 0, 1) : s);
        }

        public static TweenerCore<Vector3> DOPunchScale(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            Core(tr, () => tr.localScale, v => tr.localScale = v, punch, duration, (t, e) => t.startValue + punch * Punch(e, vibrato, elasticity));

        static Vector3 Shake(Vector3 start, Vector3 strength, float e, bool fadeOut) =>
            e >= 1 ? start : start + Mul(strength, new Vector3(Rand(), Rand(), Rand())) * (fadeOut ? 1 - e : 1);

        /// <summary>
        /// vibrato and randomness are ignored here and each frame takes a fresh random offset;
        /// DOTween uses both to shape the shake.
        /// </summary>
        public static TweenerCore<Vector3> DOShakePosition(this Transform tr, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Core(tr, () => tr.localPosition, v => tr.localPosition = v, strength, duration, (t, e) => Snap(Shake(t.startValue, strength, e, fadeOut), snapping)).SetEase(Ease.Linear);

        public static TweenerCore<Vector3> DOShakePosition(this Transform tr, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            tr.DOShakePosition(duration, Vector3.one * strength, vibrato, randomness, snapping, fadeOut);

        public static TweenerCore<Vector3> DOShakeScale(this Transform tr, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            Core(tr, () => tr.localScale, v => tr.localScale = v, strength, duration, (t, e) => Shake(t.startValue, strength, e, fadeOut)).SetEase(Ease.Linear);

        public static TweenerCore<Vector3> DOShakeScale(this Transform tr, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            tr.DOShakeScale(duration, Vector3.one * strength, vibrato, randomness, fadeOut);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }
}
