// Stand-in for DOTween's ShortcutExtensions and DOTweenModuleUI (DG.Tweening): the DO... methods on Transform,
// RectTransform, Material, Component, Image, Graphic, Text and CanvasGroup that the game uses.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // Makes the tweens of each kind of value.
    internal static class Plug
    {
        internal static TweenerCore<T1, T2, TO> Make<T1, T2, TO>(object target, DOGetter<T1> getter, DOSetter<T1> setter,
            T2 end, float duration, Func<T1, T2> read, Func<T2, T2, bool, T2> endOf, Func<T2, T2, float, T1> lerp,
            Func<T2, T2, float> distance)
        {
            var t = new TweenerCore<T1, T2, TO>
            {
                target = target, getter = getter, setter = setter, endGiven = end, duration = duration,
                read = read, endOf = endOf, lerp = lerp, distance = distance
            };
            DOTweenComponent.Add(t);
            return t;
        }

        internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> getter,
            DOSetter<float> setter, float end, float duration)
            => Make<float, float, FloatOptions>(target, getter, setter, end, duration, v => v,
                (a, b, r) => r ? a + b : b, (a, b, k) => a + (b - a) * k, (a, b) => Math.Abs(b - a));

        // axis -1: all of the vector; 0, 1, 2: only x, y or z is written, so tweens of the other axes can run beside it.
        internal static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, DOGetter<Vector3> getter,
            DOSetter<Vector3> setter, Vector3 end, float duration, int axis = -1)
        {
            DOSetter<Vector3> set = axis < 0 ? setter : v =>
            {
                Vector3 c = getter();
                if (axis == 0) c.x = v.x; else if (axis == 1) c.y = v.y; else c.z = v.z;
                setter(c);
            };
            return Make<Vector3, Vector3, VectorOptions>(target, getter, set, end, duration, v => v,
                (a, b, r) => r ? a + b : b, (a, b, k) => a + (b - a) * k, (a, b) => (b - a).magnitude);
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> V2(object target, DOGetter<Vector2> getter,
            DOSetter<Vector2> setter, Vector2 end, float duration, int axis = -1)
        {
            DOSetter<Vector2> set = axis < 0 ? setter : v =>
            {
                Vector2 c = getter();
                if (axis == 0) c.x = v.x; else c.y = v.y;
                setter(c);
            };
            return Make<Vector2, Vector2, VectorOptions>(target, getter, set, end, duration, v => v,
                (a, b, r) => r ? a + b : b, (a, b, k) => a + (b - a) * k, (a, b) => (b - a).magnitude);
        }

        internal static TweenerCore<Color, Color, ColorOptions> Col(object target, DOGetter<Color> getter,
            DOSetter<Color> setter, Color end, float duration)
            => Make<Color, Color, ColorOptions>(target, getter, setter, end, duration, v => v,
                (a, b, r) => r ? new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a) : b,
                (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k),
                (a, b) => Math.Max(Math.Max(Math.Abs(b.r - a.r), Math.Abs(b.g - a.g)), Math.Max(Math.Abs(b.b - a.b), Math.Abs(b.a - a.a))));

        // Fades write only the alpha, so the colour stays whatever else sets it.
        internal static TweenerCore<Color, Color, ColorOptions> Fade(object target, DOGetter<Color> getter,
            DOSetter<Color> setter, float alpha, float duration)
            => Col(target, getter, v => { Color c = getter(); c.a = v.a; setter(c); }, new Color(0f, 0f, 0f, alpha), duration);

        // Rotations are tweened as Euler angles. Fast takes the shortest way on each axis, FastBeyond360 goes the full
        // way to the angles given, LocalAxisAdd turns by the angles given about the start's own axes.
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotation(object target, DOGetter<Quaternion> getter,
            DOSetter<Quaternion> setter, Vector3 end, float duration, RotateMode mode)
        {
            Func<Vector3, Vector3, bool, Vector3> endOf;
            Func<Vector3, Vector3, float, Quaternion> lerp = (a, b, k) => Quaternion.Euler(a + (b - a) * k);
            if (mode == RotateMode.LocalAxisAdd)
            {
                endOf = (a, b, r) => b;
                lerp = (a, b, k) => Quaternion.Euler(a) * Quaternion.Euler(b * k);
            }
            else if (mode == RotateMode.FastBeyond360) endOf = (a, b, r) => r ? a + b : b;
            else endOf = (a, b, r) => r ? a + b : a + new Vector3(Shortest(b.x - a.x), Shortest(b.y - a.y), Shortest(b.z - a.z));
            return Make<Quaternion, Vector3, QuaternionOptions>(target, getter, setter, end, duration, q => q.eulerAngles,
                endOf, lerp, (a, b) => mode == RotateMode.LocalAxisAdd ? b.magnitude : (b - a).magnitude);
        }

        static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f; else if (d < -180f) d += 360f;
            return d;
        }

        // A decaying swing that starts and ends at 0; elasticity scales the swings back past the start.
        internal static float Punch(float k, int vibrato, float elasticity)
        {
            if (k <= 0f || k >= 1f) return 0f;
            float s = (float)Math.Sin(k * Math.PI * Math.Max(vibrato, 1));
            if (s < 0f) s *= elasticity;
            return s * (1f - k);
        }

        // One fixed pseudo-random direction for each shake step.
        internal static Vector3 ShakeOffset(int step)
        {
            var r = new System.Random(step * 7919 + 17);
            return new Vector3((float)r.NextDouble() * 2f - 1f, (float)r.NextDouble() * 2f - 1f, (float)r.NextDouble() * 2f - 1f);
        }
    }

    /// <summary>
    /// Every snapping parameter here and in DOTweenModuleUI is ignored; in DOTween, true rounds the
    /// tweened values to whole numbers.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.position, v => target.position = v, new Vector3(endValue, 0f, 0f), duration, 0);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.position, v => target.position = v, new Vector3(0f, endValue, 0f), duration, 1);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.position, v => target.position = v, new Vector3(0f, 0f, endValue), duration, 2);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0f, 0f), duration, 0);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Plug.V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(0f, endValue, 0f), duration, 1);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Plug.V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => Plug.V3(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
            => Plug.V3(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, 0f, 0f), duration, 0);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
            => Plug.V3(target, () => target.localScale, v => target.localScale = v, new Vector3(0f, endValue, 0f), duration, 1);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Plug.Rotation(target, () => target.rotation, v => target.rotation = v, endValue, duration, mode);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Plug.Rotation(target, () => target.localRotation, v => target.localRotation = v, endValue, duration, mode);

        // Bounces the local scale by punch and back to where it was.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
            => Plug.Make<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, punch, duration,
                v => v, (a, b, r) => b, (a, b, k) => a + b * Plug.Punch(k, vibrato, elasticity), (a, b) => b.magnitude).SetEase(Ease.Linear);

        // Swings the local rotation by punch (Euler angles) and back to where it was.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
            => Plug.Make<Quaternion, Vector3, QuaternionOptions>(target, () => target.localRotation, v => target.localRotation = v, punch, duration,
                q => q.eulerAngles, (a, b, r) => b, (a, b, k) => Quaternion.Euler(a + b * Plug.Punch(k, vibrato, elasticity)),
                (a, b) => b.magnitude).SetEase(Ease.Linear);

        // Shakes the local position by up to strength on each axis, vibrato times a second, and ends where it began.
        // randomness and snapping are not used.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness,
            bool snapping = false, bool fadeOut = true)
        {
            // DOTween picks random shake directions on each play, but here ShakeOffset is seeded
            // by step, so every shake with the same duration and vibrato follows the same path.
            int steps = Math.Max(1, (int)(vibrato * duration));
            return Plug.Make<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = v,
                Vector3.zero, duration, v => v, (a, b, r) => a,
                (a, b, k) => k >= 1f ? a : a + Plug.ShakeOffset(Math.Min((int)(k * steps), steps - 1)) * (strength * (fadeOut ? 1f - k : 1f)),
                (a, b) => strength).SetEase(Ease.Linear);
        }

        // Moves to endValue in a straight line while hopping numJumps times, jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(numJumps, 1);
            var s = DOTween.Sequence();
            s.target = target;
            s.Append(Plug.Make<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration,
                v => v, (a, b, r) => r ? a + b : b,
                (a, b, k) =>
                {
                    float u = k >= 1f ? 0f : k * jumps - (float)Math.Floor(k * jumps);
                    return a + (b - a) * k + Vector3.up * (jumpPower * 4f * u * (1f - u));
                },
                (a, b) => (b - a).magnitude).SetEase(Ease.Linear));
            return s;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
            => Plug.Fade(target, () => target.color, v => target.color = v, endValue, duration);

        // Kills the running tweens of this component, its transform or its game object; true: each first jumps to its end.
        public static int DOKill(this Component target, bool complete = false)
        {
            // This stub also kills tweens that target the transform or the game object; DOTween's
            // Component.DOKill kills only those whose target is the component itself.
            Transform tf = target.transform;
            GameObject go = target.gameObject;
            return DOTweenComponent.Kill(t => t == (object)target || t == (object)tf || t == (object)go, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
            => Plug.Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
            => Plug.Fade(target, () => target.color, v => target.color = v, endValue, duration);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => Plug.Fade(target, () => target.color, v => target.color = v, endValue, duration);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
            => Plug.Col(target, () => target.color, v => target.color = v, endValue, duration);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Plug.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Plug.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, new Vector2(endValue, 0f), duration, 0);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Plug.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, new Vector2(0f, endValue), duration, 1);

        // Writes the text out a character at a time (rich text tags and scrambling are not treated apart); with
        // SetSpeedBased the duration given is characters a second.
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration,
            bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
            => Plug.Make<string, string, StringOptions>(target, () => target.text, v => target.text = v, endValue ?? "", duration,
                v => v ?? "", (a, b, r) => r ? a + b : b,
                (a, b, k) =>
                {
                    int n = (int)Math.Round(b.Length * Math.Clamp(k, 0f, 1f));
                    return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
                },
                (a, b) => b.Length);
    }
}
