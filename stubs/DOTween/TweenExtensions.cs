// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): a tween's settings, callbacks
// and controls, the ones the game uses.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.customEase = false;
            return t;
        }

        // The curve is read over its own time span, from its first key's time to its last key's time.
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            t.customEase = true;
            return t;
        }

        // true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.relative = isRelative; return t; }

        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }

        public static T From<T>(this T t) where T : Tweener { t.MakeFrom(); return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        // The tween leaves the running list: from now on the sequence plays it, after what was appended before.
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (t == null || t.sequenced || !t.active) return s;
            DOTweenComponent.Remove(t);
            t.sequenced = true;
            s.children.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;

        // true: the tween first jumps to its end and calls OnComplete; false: it stops where it is.
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }

        public static void PlayBackwards(this Tween t)
        {
            if (!t.active) return;
            t.backwards = true;
            t.complete = false;
            t.playing = true;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (!t.active) return;
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.Rewind();
            if (!includeDelay) t.elapsedDelay = t.delay;
            t.playing = true;
        }
    }
}
