// Stand-in for Demigiant's DOTween (DG.Tweening): tweens, sequences, eases and the per-frame updater, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, OutSine = 3, OutQuad = 6, InExpo = 17, OutBack = 27
    }
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum PathType { Linear, CubicBezier }

    public static class EaseManager
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        static float In(int family, float t)
        {
            const float c1 = 1.70158f;
            switch (family)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 1: return MathF.Pow(t, family + 1);
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
                default: return (c1 + 1) * t * t * t - c1 * t * t;
            }
        }
    }

    public abstract class Tween
    {
        public object id, target;
        public TweenCallback onStart, onComplete;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool autoKill = true, ignoreTimeScale, playing = true, started, completed, killed, sequenced, lookAt;

        protected Tween() => TweenManager.Add(this);

        internal float FullLength => delay + duration * (loops < 0 ? 1 : loops);
        internal float Eased(float t) => curve != null ? curve.Evaluate(t) : EaseManager.Evaluate(ease, t);
        internal virtual void Startup() { }
        internal abstract void Apply(float pos);

        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && playing && !completed;

        internal void Goto(float time)
        {
            if (killed || completed) return;
            if (target is UnityEngine.Object uo && uo == null) { killed = true; return; }
            elapsed = time;
            if (time < delay) return;
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
                if (killed) return;
            }
            float t = time - delay;
            if (loops >= 0 && t >= duration * loops) { Finish(); return; }
            int loop = duration > 0 ? (int)(t / duration) : 0;
            float pos = t - loop * duration;
            Apply(pos);
        }

        void Finish()
        {
            completed = true;
            Apply(duration);
            onComplete?.Invoke();
            if (autoKill && !sequenced) Kill();
        }

        public void Complete()
        {
            if (killed || completed || loops < 0) return;
            playing = true;
            Goto(float.PositiveInfinity);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Complete(); if (killed) return; }
            killed = true;
            OnKilled();
        }

        internal virtual void OnKilled() { }

        public CustomYieldInstruction WaitForCompletion() => new TweenWait(this);

        sealed class TweenWait : CustomYieldInstruction
        {
            readonly Tween _t;
            public TweenWait(Tween t) => _t = t;
            public override bool keepWaiting => !_t.killed && !_t.completed;
        }
    }

    public abstract class Tweener : Tween { }

    public class TweenerCore<T> : Tweener
    {
        public T startValue, endValue;
        internal DOGetter<T> getter;
        internal DOSetter<T> setter;
        internal Func<TweenerCore<T>, float, T> eval;
        internal Action<TweenerCore<T>> startup;
        internal bool fromSet;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<TweenerCore<T>, float, T> eval)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.eval = eval;
        }

        internal override void Startup() { if (!fromSet) startValue = getter(); startup?.Invoke(this); }
        internal override void Apply(float pos) => setter(eval(this, Eased(duration > 0 ? pos / duration : 1)));

        public TweenerCore<T> From(T fromValue)
        {
            startValue = fromValue; fromSet = true; setter(fromValue);
            return this;
        }
    }

    internal sealed class IntervalTween : Tween
    {
        public IntervalTween(float duration) { this.duration = duration; ease = Ease.Linear; }
        internal override void Apply(float pos) { }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();
        float _lastStart;

        internal Sequence() => ease = Ease.Linear;

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(_lastStart, t);
        public Sequence PrependInterval(float interval) { Shift(interval); return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.sequenced = true;
            if (t.loops < 0) t.loops = 1;
            _items.Add((atPosition, t));
            _lastStart = atPosition;
            duration = MathF.Max(duration, atPosition + t.FullLength);
            return this;
        }

        void Shift(float by)
        {
            for (int i = 0; i < _items.Count; i++) _items[i] = (_items[i].at + by, _items[i].tween);
            duration += by;
        }

        internal override void Apply(float pos)
        {
            bool end = pos >= duration;
            if (!end && duration > 0) pos = Eased(pos / duration) * duration;
            foreach (var (at, tween) in _items.ToArray())
                if (end || pos >= at) tween.Goto(end ? float.PositiveInfinity : pos - at);
        }

        internal override void OnKilled()
        {
            foreach (var (_, tween) in _items) tween.Kill();
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update();
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();
        static DOTweenComponent _component;

        static TweenManager() => EngineHost.ResetHooks += () => { Tweens.Clear(); _component = null; };

        internal static void Add(Tween t)
        {
            if (_component == null)
            {
                var go = new GameObject("[DOTween]");
                _component = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            Tweens.Add(t);
        }

        internal static void Update()
        {
            foreach (var t in Tweens.ToArray())
                if (!t.killed && !t.sequenced && t.playing)
                    t.Goto(t.elapsed + (t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime));
            Tweens.RemoveAll(t => t.killed || t.sequenced);
        }

        internal static int Filter(object targetOrId, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in Tweens.ToArray())
                if (!t.killed && !t.sequenced && (targetOrId == null || Equals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    action(t);
                    n++;
                }
            return n;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
        public static Sequence Sequence(object target) => new Sequence { target = target };

        static TweenerCore<T> Make<T>(DOGetter<T> g, DOSetter<T> s, T end, float d, Func<TweenerCore<T>, float, T> eval) =>
            new TweenerCore<T>(g, s, end, d, eval);

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, (t, e) => t.startValue + (t.endValue - t.startValue) * e);
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration, (t, e) => t.startValue + (t.endValue - t.startValue) * e);

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = To(() => startValue, setter, endValue, duration);
            t.startValue = startValue; t.fromSet = true;
            return t;
        }

        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Filter(targetOrId, t => t.Kill(complete));
        public static int Complete(object targetOrId, bool withCallbacks = false) => TweenManager.Filter(targetOrId, t => t.Complete());
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new IntervalTween(delay) { onComplete = callback, ignoreTimeScale = ignoreTimeScale };

    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        /// <summary>
        /// lookAhead is ignored here, so the object faces its direction of travel, while DOTween
        /// looks ahead along the path by that amount.
        /// </summary>
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tween { t.lookAt = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
    }
}
