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
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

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
                case 1: case 2: case 3: case 4: return MathF.Pow(t, family + 1);
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
                case 6: return 1 - MathF.Sqrt(MathF.Max(0, 1 - t * t));
                case 7: return t <= 0 || t >= 1 ? t : -MathF.Pow(2, 10 * t - 10) * MathF.Sin((10 * t - 10.75f) * 2 * MathF.PI / 3);
                case 8: return (c1 + 1) * t * t * t - c1 * t * t;
                default: return 1 - BounceOut(1 - t);
            }
        }

        static float BounceOut(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }

    public abstract class Tween
    {
        public object id, target;
        public TweenCallback onStart, onUpdate, onComplete, onKill;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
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
        public bool IsComplete() => completed;
        public float Duration(bool includeLoops = true) => includeLoops ? (loops < 0 ? float.PositiveInfinity : duration * loops) : duration;
        public float Elapsed(bool includeLoops = true) => MathF.Max(0, elapsed - delay);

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
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos);
            onUpdate?.Invoke();
        }

        void Finish()
        {
            completed = true;
            Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : duration);
            onUpdate?.Invoke();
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
            onKill?.Invoke();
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
        public Sequence Prepend(Tween t) { Shift(t.FullLength); return Insert(0, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence PrependInterval(float interval) { Shift(interval); return this; }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            var t = new IntervalTween(0) { onComplete = callback };
            return Insert(atPosition, t);
        }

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
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(getter, setter, endValue, duration, (t, e) => (int)MathF.Round(t.startValue + (t.endValue - t.startValue) * e));
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration, (t, e) => t.startValue + (t.endValue - t.startValue) * e);
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Make(getter, setter, endValue, duration, (t, e) => LerpColor(t.startValue, t.endValue, e));

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = To(() => startValue, setter, endValue, duration);
            t.startValue = startValue; t.fromSet = true;
            return t;
        }

        internal static Color LerpColor(Color a, Color b, float e) =>
            new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);

        public static int Kill(object targetOrId, bool complete = false) => TweenManager.Filter(targetOrId, t => t.Kill(complete));
        public static int KillAll(bool complete = false) => TweenManager.Filter(null, t => t.Kill(complete));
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
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tween { t.lookAt = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }
}
