// Replacement for DOTween (DG.Tweening): the running tweens, the calls that make and steer them, and the shortcuts the game uses.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> Running = new();

        public static Sequence Sequence() => new Sequence();

        /// <summary>Tweens a float from the getter's value when it starts to endValue, writing it through the setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener(null, () => getter(), x => setter(x), endValue, duration);

        /// <summary>Called by the stand-in's frame: steps every running tween; one whose Unity target is gone is killed.</summary>
        internal static void Update()
        {
            foreach (var tween in Running.ToArray())
            {
                if (!tween.Active) continue;
                if (tween.Target is Object target && !target)
                {
                    tween.Stop();
                    continue;
                }

                if (tween.Advance(tween.IsIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime, out _) && tween.Active)
                    tween.Complete();
            }
        }

        internal static void Reset() => Running.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.IsIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            return t;
        }

        /// <summary>loops -1 runs it forever; Restart begins each loop again from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.Loops = loops;
            return t;
        }

        /// <summary>Called after each step has written the value.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Updated = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Completed = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t)
        {
            t?.Stop();
        }

        /// <summary>False for null, a killed or a completed tween.</summary>
        public static bool IsActive(this Tween t) => t != null && t.Active;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            new Tweener(target, () => target.volume, v => target.volume = v, endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        /// <summary>Kills the running tweens of this target without completing them; returns how many.</summary>
        public static int DOKill(this Component target)
        {
            var killed = 0;
            foreach (var tween in DOTween.Running.ToArray())
            {
                if (!ReferenceEquals(tween.Target, target)) continue;
                tween.Stop();
                killed++;
            }

            return killed;
        }
    }
}
