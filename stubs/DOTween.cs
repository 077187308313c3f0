// Stand-in for DOTween (DG.Tweening): a small tween runner that the engine updates once a frame in scaled time,
// with the shortcuts, settings and the DOTweenAnimation component that the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine }
    public enum LoopType { Restart, Yoyo }
    public enum ScrambleMode { None, Numerals }

    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal Action begin;          // reads the start value when the tween first runs
        internal Action<float> apply;   // puts the value for an eased position 0..1
        internal float elapsed, delay, duration;
        internal int loops = 1;         // -1 = forever
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onStart, onComplete;
        internal bool started;

        internal void Begin()
        {
            started = true;
            begin?.Invoke();
            onStart?.Invoke();
        }

        // Returns true when the tween has ended.
        internal bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) Begin();
            float time = elapsed - delay;
            if (duration <= 0 || (loops >= 0 && time >= duration * Math.Max(loops, 1))) return true;
            int cycle = (int)(time / duration);
            float t = time / duration - cycle;
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) t = 1 - t;
            apply(Eased(t));
            return false;
        }

        // Puts the end value and calls OnComplete.
        internal void Complete()
        {
            if (!started) Begin();
            bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            apply(backAtStart ? 0 : 1);
            onComplete?.Invoke();
        }

        float Eased(float t) => ease == Ease.InOutSine ? (float)(1 - Math.Cos(Math.PI * t)) / 2 : t;
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(setter.Target as UnityEngine.Object, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        // Called by the engine once per frame; tweens run in scaled time.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in active.ToArray())
            {
                if (!active.Contains(tween)) continue;
                if (tween.target is not null && !tween.target)
                {
                    active.Remove(tween);
                    continue;
                }
                if (tween.Step(deltaTime) && active.Remove(tween)) tween.Complete();
            }
        }

        // Drops every tween without callbacks (for the engine's reset between tests).
        public static void KillAll() => active.Clear();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            active.Add(tween);
            return tween;
        }

        internal static bool Remove(Tween tween) => active.Remove(tween);
    }

    public static class DOTweenModuleUI
    {
        // Shows a growing prefix of the text and ends with all of it; scrambling is not done.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            endValue ??= "";
            return DOTween.Add(target, duration, null,
                t => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * t)));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = target.fillAmount,
                t => target.fillAmount = from + (endValue - from) * t);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = target.horizontalNormalizedPosition,
                t => target.horizontalNormalizedPosition = from + (endValue - from) * t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localScale,
                t => target.localScale = from + (endValue - from) * t);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localPosition,
                t => target.localPosition = from + (endValue - from) * t);
        }

        // Rewinds a DOTweenAnimation; returns the number of tweens rewound.
        public static int DORewind(this Component target, bool includeDelay = true)
        {
            if (target is not DOTweenAnimation animation) return 0;
            animation.DORewind();
            return 1;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // complete: jumps to the end and calls OnComplete first.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (DOTween.Remove(t) && complete) t.Complete();
        }

        // Tweens play from their creation; there is no pause, so this only returns the tween.
        public static T Play<T>(this T t) where T : Tween => t;
    }

    // DOTween Pro's animation component, kept to the one kind the scenes use: the object's scale grows from zero to
    // one over `duration`, after `delay`.
    public class DOTweenAnimation : MonoBehaviour
    {
        public float delay;
        public float duration = 1;
        public bool autoPlay = true;
        Tween tween;

        void OnEnable()
        {
            if (autoPlay) DOPlay();
        }

        // Plays the animation from its start.
        public void DOPlay()
        {
            tween?.Kill();
            transform.localScale = Vector3.zero;
            tween = transform.DOScale(Vector3.one, duration).SetDelay(delay);
        }

        // Kills the animation and puts the start value back.
        public void DORewind()
        {
            tween?.Kill();
            tween = null;
            transform.localScale = Vector3.zero;
        }
    }
}
