// Stand-in for DOTween (DG.Tweening): the tween types, the DOTween entry point and the hidden loop that runs them
// (a small working replacement written from the game's calls; it holds only what the game uses).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // OutQuad is the ease a tween has until SetEase is called, as in DOTween.
    public enum Ease { Linear, InBack, OutBack, InCubic, OutCirc, InOutCirc, InOutQuad, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum ScrambleMode { None, Numerals }

    /// <summary>
    /// A tween's timeline: an optional delay, then its loops of Duration seconds each. Time past the delay is
    /// "elapsed"; Goto puts the tween at an elapsed time and fires the callbacks that this crosses.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsedDelay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool customEase;
        internal AnimationCurve curve;
        internal bool unscaled, autoKill = true, relative, speedBased;
        internal bool active = true, playing = true, started, complete, backwards, sequenced, updated;
        internal TweenCallback onComplete, onStepComplete, onUpdate;

        internal abstract float Duration { get; }
        internal abstract void Startup();
        // Puts the target at fraction frac (0..1) of loop number loop.
        internal abstract void ApplyAt(int loop, float frac);

        internal virtual bool TargetGone() => target is UnityEngine.Object o && o == null;

        // Back to the start of the first loop (the target too, once the tween has started).
        internal virtual void Rewind()
        {
            elapsed = 0f; elapsedDelay = 0f; completedLoops = 0;
            complete = false; backwards = false;
        }

        internal void Update(float dt)
        {
            updated = true;
            if (!active || !playing) return;
            if (!backwards && elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!started) Startup();
            Goto(elapsed + (backwards ? -dt : dt));
        }

        internal void Goto(float to)
        {
            float d = Duration;
            int n = loops < 0 ? -1 : Math.Max(loops, 1);
            int before = completedLoops;
            bool done = false, rewound = false;
            if (d <= 0f || (n > 0 && to >= d * n))
            {
                done = true;
                if (n < 0) n = 1;
                to = Math.Max(d, 0f) * n;
            }
            else if (to <= 0f)
            {
                to = 0f;
                rewound = backwards;
            }
            elapsed = to;
            int loop;
            float frac;
            if (done) { loop = n - 1; frac = 1f; completedLoops = n; }
            else { loop = (int)(to / d); frac = to / d - loop; completedLoops = loop; }
            ApplyAt(loop, frac);
            onUpdate?.Invoke();
            for (int i = before; i < completedLoops && active; i++) onStepComplete?.Invoke();
            if (rewound)
            {
                // Played backwards to its start: it stops there, as a loop's end going forward.
                playing = false;
                onStepComplete?.Invoke();
            }
            if (done && !complete)
            {
                complete = true;
                playing = false;
                onComplete?.Invoke();
                if (autoKill && !sequenced) active = false;
            }
        }

        // Jumps to the end of the last loop; a tween with infinite loops has no end and is left as it is.
        internal void Complete()
        {
            if (!active || complete || loops < 0) return;
            if (!started) Startup();
            backwards = false;
            Goto(float.MaxValue);
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) Complete();
            active = false;
        }

        internal float EaseValue(float t)
        {
            if (customEase)
            {
                if (curve == null || curve.length == 0) return t;
                return curve.Evaluate(t * curve[curve.length - 1].time);
            }
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    if (t < 0.5f) return (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f;
                    t = 2f * t - 2f;
                    return ((float)Math.Sqrt(1f - t * t) + 1f) / 2f;
                case Ease.InOutQuad:
                    if (t < 0.5f) return 2f * t * t;
                    t = 2f - 2f * t;
                    return 1f - t * t / 2f;
                default: return t * (2f - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;
        internal override float Duration => duration;
        internal abstract void SetEased(float e);
        // From(): the target jumps to the end value now and tweens back to where it was.
        internal abstract void MakeFrom();

        internal override void ApplyAt(int loop, float frac)
        {
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) frac = 1f - frac;
            float e = EaseValue(frac);
            // Incremental: each loop goes on from where the last one ended (the interpolation runs past 1).
            if (loopType == LoopType.Incremental) e += loop;
            SetEased(e);
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started) ApplyAt(0, 0f);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        int lastLoop;

        static float Span(Tween c) => c.delay + c.Duration * Math.Max(c.loops, 1);

        internal override float Duration
        {
            get { float d = 0f; foreach (var c in children) d += Span(c); return d; }
        }

        internal override void Startup() { started = true; }

        internal override bool TargetGone()
        {
            if (base.TargetGone()) return true;
            foreach (var c in children) if (c.TargetGone()) return true;
            return false;
        }

        // The appended tweens play one after another, each after its own delay.
        internal override void ApplyAt(int loop, float frac)
        {
            if (loop != lastLoop)
            {
                for (int i = children.Count - 1; i >= 0; i--) children[i].Rewind();
                lastLoop = loop;
            }
            float time = frac * Duration, at = 0f;
            foreach (var c in children)
            {
                if (time < at) break;
                float local = time - at, span = Span(c);
                if (!c.complete && local >= c.delay)
                {
                    if (!c.started) c.Startup();
                    c.Goto(Math.Min(local, span) - c.delay);
                }
                at += span;
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            lastLoop = 0;
            for (int i = children.Count - 1; i >= 0; i--) children[i].Rewind();
        }
    }

    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Plug.Float(null, getter, setter, endValue, duration);

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Plug.Make<int, int, NoOptions>(null, getter, setter, endValue, duration, v => v,
                (a, b, r) => r ? a + b : b, (a, b, k) => (int)Math.Round(a + (b - a) * k), (a, b) => Math.Abs(b - a));

        public static Sequence Sequence()
        {
            var s = new Sequence();
            DOTweenComponent.Add(s);
            return s;
        }

        public static int Kill(object targetOrId, bool complete = false)
            => DOTweenComponent.Kill(t => t == targetOrId, complete);
    }

    /// <summary>
    /// The hidden object whose Update runs every live tween. Tweens made during a frame start (read their start
    /// values) that frame: in this Update, or, if made after it, in LateUpdate.
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tween> tweens = new List<Tween>();
        float lastRealtime;

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                // Made on first use, and again after the host has destroyed every object (the old tweens go with it).
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
                instance.lastRealtime = Time.realtimeSinceStartup;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static int Kill(Func<object, bool> match, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.target == null || !match(t.target)) continue;
                t.DoKill(complete);
                n++;
            }
            return n;
        }

        void Update()
        {
            float now = Time.realtimeSinceStartup, unscaledDelta = now - lastRealtime;
            lastRealtime = now;
            Run(Time.deltaTime, unscaledDelta, false);
        }

        void LateUpdate() => Run(0f, 0f, true);

        static void Run(float dt, float unscaledDt, bool newOnly)
        {
            // Tweens made by callbacks during this pass wait for the next one.
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone()) { t.active = false; continue; }
                if (!newOnly) t.Update(t.unscaled ? unscaledDt : dt);
                else if (!t.updated)
                {
                    t.updated = true;
                    if (!t.started && t.playing && t.delay <= 0f) t.Startup();
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        void OnDestroy()
        {
            if (ReferenceEquals(instance, this)) tweens.Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tween of one value: T1 is the target's value, T2 the form it is tweened in (Euler angles for a rotation).
    /// What differs per kind of value is in the four functions the shortcuts give it.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T2 endGiven, startValue, endValue;
        internal Func<T1, T2> read;
        internal Func<T2, T2, bool, T2> endOf;        // (start, given end, relative) -> end
        internal Func<T2, T2, float, T1> lerp;        // (start, end, eased time) -> value
        internal Func<T2, T2, float> distance;       // for SetSpeedBased

        internal override void Startup()
        {
            started = true;
            startValue = read(getter());
            endValue = endOf(startValue, endGiven, relative);
            // The duration given to a speed-based tween is its speed in units a second.
            if (speedBased) duration = duration > 0f ? distance(startValue, endValue) / duration : 0f;
        }

        internal override void SetEased(float e) => setter(lerp(startValue, endValue, e));

        internal override void MakeFrom()
        {
            if (started) return;
            Startup();
            T2 s = startValue;
            startValue = endValue;
            endValue = s;
            SetEased(0f);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public class FloatOptions { }
    public class VectorOptions { }
    public class ColorOptions { }
    public class StringOptions { }
    public class QuaternionOptions { }
    public class NoOptions { }
}
