// Replacement for DOTween (DG.Tweening): the tween base, value tweens and sequences, advanced by the stand-in's frames.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType
    {
        Restart
    }

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad
    }

    /// <summary>
    /// A running animation. It takes its start value on its first step (in a sequence, on its turn), runs on scaled
    /// time unless SetUpdate(true) made it unscaled, and runs OnComplete once at its end; a killed tween never completes.
    /// </summary>
    public abstract class Tween
    {
        internal object Target;
        internal bool IsIndependentUpdate;
        internal Ease EaseType = Ease.OutQuad;
        internal TweenCallback Completed;
        internal TweenCallback Updated;
        internal int Loops = 1;
        internal bool Active = true;

        /// <summary>Advances by dt; true once finished, with the time past the end in leftover.</summary>
        internal abstract bool Advance(float dt, out float leftover);

        internal void Complete()
        {
            Active = false;
            DOTween.Running.Remove(this);
            Completed?.Invoke();
        }

        internal virtual void Stop()
        {
            Active = false;
            DOTween.Running.Remove(this);
        }
    }

    /// <summary>Tweens one float from the value it finds when it starts to an end value.</summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<float> _getter;
        private readonly Action<float> _setter;
        private readonly float _end;
        private readonly float _duration;
        private float _start;
        private float _elapsed;
        private bool _started;
        private int _loop;

        internal Tweener(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            Target = target;
            _getter = getter;
            _setter = setter;
            _end = end;
            _duration = duration;
            DOTween.Running.Add(this);
        }

        internal override bool Advance(float dt, out float leftover)
        {
            if (!_started)
            {
                _started = true;
                _start = _getter();
            }

            _elapsed += dt;
            while (_duration > 0f && _elapsed >= _duration && (Loops < 0 || _loop + 1 < Loops))
            {
                _elapsed -= _duration;
                _loop++;
            }

            leftover = Math.Max(0f, _elapsed - _duration);
            var t = _duration <= 0f ? 1f : Math.Min(1f, _elapsed / _duration);
            _setter(_start + (_end - _start) * Evaluate(EaseType, t));
            Updated?.Invoke();
            return t >= 1f;
        }

        private static float Evaluate(Ease ease, float t) => ease switch
        {
            Ease.InQuad => t * t,
            Ease.OutQuad => t * (2f - t),
            Ease.InOutQuad => t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t,
            _ => t
        };
    }

    /// <summary>Runs its tweens and callbacks one after another.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<object> _items = new();
        private int _index;

        internal Sequence() => DOTween.Running.Add(this);

        internal void Add(object item)
        {
            if (item is Tween tween) DOTween.Running.Remove(tween);

            _items.Add(item);
        }

        internal override bool Advance(float dt, out float leftover)
        {
            while (_index < _items.Count && Active)
            {
                if (_items[_index] is TweenCallback callback)
                {
                    _index++;
                    callback();
                    continue;
                }

                if (!((Tween)_items[_index]).Advance(dt, out dt))
                {
                    leftover = 0f;
                    return false;
                }

                _index++;
            }

            leftover = dt;
            return true;
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (var item in _items)
                if (item is Tween tween) tween.Stop();
        }
    }
}
