// Stand-in for the DOTween library (DG.Tweening): the shortcuts the game calls, their settings, and a manager
// that advances the tweens once a frame on Engine.FrameTick. Its ease curves also serve the iTween stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, paused, killed;
        internal Action startup;          // reads the start value when the tween begins playing
        internal Action<float> apply;     // sets start + change * f

        // Advances by dt; false once the tween is over (completed, killed or its target destroyed).
        internal bool Step(float dt)
        {
            if (killed || target == null) return false;
            if (paused) return true;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started) { started = true; startup(); }
            elapsed += dt;
            bool done = duration <= 0 || (loops >= 0 && elapsed >= duration * loops);
            int loop = done ? Math.Max(loops - 1, 0) : (int)(elapsed / duration);
            float u = done ? 1f : (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) u = 1f - u;
            float f = EaseCurve.Evaluate(ease, u);
            apply(loopType == LoopType.Incremental ? loop + f : f);
            if (!done) return true;
            if (onComplete != null)
            {
                try { onComplete(); } catch (Exception e) { Debug.LogException(e); }
            }
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Add(this);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked) { hooked = true; Engine.FrameTick += Update; }
            tweens.Add(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
                if (!t.Step(dt)) { t.killed = true; tweens.Remove(t); }
        }

        // Pauses the tweens of target; returns how many.
        public static int Pause(object target)
        {
            int n = 0;
            foreach (Tween t in tweens) if (ReferenceEquals(t.target, target) && !t.paused) { t.paused = true; n++; }
            return n;
        }

        // Kills the tweens of target; returns how many.
        public static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in tweens) if (ReferenceEquals(t.target, target) && !t.killed) { t.killed = true; n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);   // -1 loops forever
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = get(), f => set(Vector3.LerpUnclamped(start, end, f)));
        }
        static Tweener To(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float duration, bool alphaOnly)
        {
            Color start = new Color();
            return new Tweener(target, duration, () => start = get(), f =>
            {
                Color c = start + (end - start) * f;
                if (alphaOnly) { Color cur = get(); cur.a = c.a; c = cur; }
                set(c);
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        }
        /// <summary>
        /// The snapping argument is ignored here and in DOLocalMoveY, so values are never rounded,
        /// unlike DOTween, where true snaps the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }
        // Only y moves; x and z are read at each step, so other tweens on them are kept.
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return new Tweener(t, duration, () => start = t.localPosition.y, f =>
            {
                Vector3 p = t.localPosition;
                p.y = start + (endValue - start) * f;
                t.localPosition = p;
            });
        }

        // Fast takes the shortest way to the end angles; FastBeyond360 goes the full way;
        // the AxisAdd modes add endValue to the rotation, about the local or the world axes.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero, change = Vector3.zero;
            return new Tweener(t, duration, () =>
            {
                start = t.rotation.eulerAngles;
                if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) change = endValue;
                else if (mode == RotateMode.FastBeyond360) change = endValue - start;
                else change = new Vector3(Shortest(endValue.x, start.x), Shortest(endValue.y, start.y), Shortest(endValue.z, start.z));
            }, f =>
            {
                if (mode == RotateMode.LocalAxisAdd) t.rotation = Quaternion.Euler(start) * Quaternion.Euler(change * f);
                else if (mode == RotateMode.WorldAxisAdd) t.rotation = Quaternion.Euler(change * f) * Quaternion.Euler(start);
                else t.rotation = Quaternion.Euler(start + change * f);
            });
        }
        static float Shortest(float end, float start)
        {
            if (end > 360) end %= 360;
            float d = end - start, abs = Math.Abs(d);
            return abs > 180 ? (d > 0 ? -(360 - abs) : 360 - abs) : d;
        }

        public static int DOPause(this Transform t) { return DOTween.Pause(t); }
        public static int DOKill(this Transform t) { return DOTween.Kill(t); }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return To(g, () => g.color, c => g.color = c, endValue, duration, false);
        }
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return To(g, () => g.color, c => g.color = c, new Color(0, 0, 0, endValue), duration, true);
        }
        public static Tweener DOColor(this SpriteRenderer s, Color endValue, float duration)
        {
            return To(s, () => s.color, c => s.color = c, endValue, duration, false);
        }
        public static Tweener DOFade(this SpriteRenderer s, float endValue, float duration)
        {
            return To(s, () => s.color, c => s.color = c, new Color(0, 0, 0, endValue), duration, true);
        }
    }

    // Ease curves on t in [0, 1] (the usual Penner formulas, back overshoot 1.70158, elastic period 0.3).
    internal static class EaseCurve
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: case Ease.Unset: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return t < 0.5f ? 0.5f * Mathf.Pow(2, 10 * (2 * t - 1)) : 0.5f * (2 - Mathf.Pow(2, -10 * (2 * t - 1)));
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1 - Mathf.Sqrt(1 - 4 * t * t)) : 0.5f * (Mathf.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                case Ease.InElastic: return t <= 0 || t >= 1 ? t : -Mathf.Pow(2, 10 * (t - 1)) * Wave(t - 1, 0.3f);
                case Ease.OutElastic: return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Wave(t, 0.3f) + 1;
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return t;
                    t = 2 * t - 1;
                    return t < 0 ? -0.5f * Mathf.Pow(2, 10 * t) * Wave(t, 0.45f) : 0.5f * Mathf.Pow(2, -10 * t) * Wave(t, 0.45f) + 1;
                case Ease.InBack: return t * t * ((Back + 1) * t - Back);
                case Ease.OutBack: t -= 1; return t * t * ((Back + 1) * t + Back) + 1;
                case Ease.InOutBack:
                {
                    const float s = Back * 1.525f;
                    if (t < 0.5f) { t *= 2; return 0.5f * t * t * ((s + 1) * t - s); }
                    t = 2 * t - 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                }
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - OutBounce(1 - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
                default: return t;
            }
        }

        static float In(float t, int p) { return Mathf.Pow(t, p); }
        static float Out(float t, int p) { return 1 - Mathf.Pow(1 - t, p); }
        static float InOut(float t, int p) { return t < 0.5f ? 0.5f * Mathf.Pow(2 * t, p) : 1 - 0.5f * Mathf.Pow(2 - 2 * t, p); }
        static float Wave(float u, float period) { return Mathf.Sin((u - period / 4) * 2 * Mathf.PI / period); }
        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
