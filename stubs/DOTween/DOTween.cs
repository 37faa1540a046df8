// Stand-in for DOTween (DG.Tweening): the tweens that the game's scripts start, advanced by the
// stand-in frame loop on scaled time from the value at their start to their end value, and the
// Inspector-made DOTweenAnimation. Written from its callers, not from DOTween's source.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutSine, InCirc, InBounce, InOutBounce, Flash }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, paused, loops, killed;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal bool complete => killed || (started && !loops && elapsed - delay >= duration);

        internal void Update(float dt)
        {
            if (!target) { killed = true; return; }
            if (paused) return;
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started) { started = true; begin?.Invoke(); }
            float local = elapsed - delay;
            if (loops)
            {
                float phase = local % (2 * duration);
                apply(Eased(phase < duration ? phase / duration : 2 - phase / duration));
                return;
            }
            apply(duration <= 0 ? 1f : Eased(Math.Min(1f, local / duration)));
            if (local < duration) return;
            killed = true;
            try { onComplete?.Invoke(); }
            catch (Exception e) { Engine.exceptions.Add(e); Console.WriteLine("Exception: " + e); }
        }

        internal void Rewind()
        {
            elapsed = 0;
            if (started) apply(0);
            paused = true;
        }

        float Eased(float t)
        {
            float OutBounce(float x) =>
                x < 1 / 2.75f ? 7.5625f * x * x :
                x < 2 / 2.75f ? 7.5625f * (x -= 1.5f / 2.75f) * x + 0.75f :
                x < 2.5f / 2.75f ? 7.5625f * (x -= 2.25f / 2.75f) * x + 0.9375f :
                7.5625f * (x -= 2.625f / 2.75f) * x + 0.984375f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
                default: return t;
            }
        }
    }

    public class Tweener : Tween { }

    /// <summary>All running tweens; the frame loop steps them after the coroutines.</summary>
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, T end, float duration)
        {
            T start = default;
            var t = new Tweener { target = target, duration = duration };
            t.begin = () => start = get();
            t.apply = k => set(lerp(start, end, k));
            tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray()) t.Update(dt);
            tweens.RemoveAll(t => t.complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static YieldInstruction WaitForCompletion(this Tween t) => new WaitForTween { tween = t };

        class WaitForTween : YieldInstruction
        {
            public Tween tween;
            internal override bool keepWaiting => !tween.complete;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => Vector3.LerpUnclamped(a, b, k);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => t.position, v => t.position = v, Lerp, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.rotation, v => t.rotation = v, Quaternion.Slerp, Quaternion.Euler(endValue), duration);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.localRotation, v => t.localRotation = v, Quaternion.Slerp, Quaternion.Euler(endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v, Lerp, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        /// <summary>Shakes the scale with a shrinking swing and ends on the scale it started from.</summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v,
                (a, b, k) => a + Vector3.one * (strength * (1 - k) * (float)Math.Sin(k * vibrato * Math.PI)), t.localScale, duration);

        public static Tweener DOFade(this Image image, float endValue, float duration) =>
            DOTween.To(image, () => image.color.a, a => image.color.a = a, (a, b, k) => a + (b - a) * k, endValue, duration);

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            DOTween.To(image, () => image.fillAmount, f => image.fillAmount = f, (a, b, k) => a + (b - a) * k, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, (a, b, k) => Lerp(a, b, k), endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            DOTween.To(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), (a, b, k) => a + (b - a) * k, endValue, duration);
    }

    /// <summary>The Inspector-made tween: one looping move (or, of the Scale type, scale) of its own
    /// transform by endValueV3 and back, over duration seconds each way.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3 = new Vector3(0, 0.2f, 0);
        public float duration = 1f;
        public bool scale;
        Tween tween;

        public void DOPlay()
        {
            if (tween == null || tween.killed)
            {
                tween = (scale ? transform.DOScale(transform.localScale + endValueV3, duration)
                    : transform.DOMove(transform.position + endValueV3, duration)).SetEase(Ease.Linear);
                tween.loops = true;
            }
            tween.paused = false;
        }

        public void DOPause() { if (tween != null) tween.paused = true; }
        public void DORewind() => tween?.Rewind();
        public void DOKill() { if (tween != null) tween.killed = true; tween = null; }
    }
}

namespace DG.Tweening.Core { public static class NamespaceStandIn { } }
namespace DG.Tweening.Plugins.Core.PathCore { public static class NamespaceStandIn { } }
namespace DG.Tweening.Plugins.Options { public static class NamespaceStandIn { } }
