// Replacement for Atomic.Elements: a cooldown: the time left counts down from the duration to zero.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    public interface ICooldown
    {
        void Tick(float deltaTime);
        bool IsCompleted();
        void ResetTime();
    }

    /// <summary>Starts full: the whole duration is left.</summary>
    [Serializable]
    public class Cooldown : ICooldown
    {
        [SerializeField] private float _duration;
        [SerializeField] private float _time;

        public Cooldown(float duration)
        {
            _duration = duration;
            _time = duration;
        }

        public static implicit operator Cooldown(float duration) => new(duration);

        public float GetTime() => _time;
        public void SetDuration(float duration) => _duration = duration;
        public void ResetTime() => _time = _duration;
        public bool IsCompleted() => _time <= 0f;
        public void Tick(float deltaTime) => _time = Mathf.Max(0f, _time - deltaTime);
    }
}
