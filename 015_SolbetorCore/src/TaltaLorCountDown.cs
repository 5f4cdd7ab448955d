using System;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// A countdown from Duration to zero. A new countdown is completed until Reset starts it, so
    /// a cooldown built on it allows the first use at once.
    /// </summary>
    [Serializable]
    public class TaltaLorCountDown
    {
        [SerializeField] private float _duration;

        private float _current;
        private bool _isRunning;

        /// <summary>
        /// Raised once, from the Tick that brings a running countdown to zero. ResetCurrentToZero
        /// does not raise it.
        /// </summary>
        public event Action OnCompleted;

        /// <summary>
        /// Setting the duration does not restart a running countdown; it applies from the next
        /// Reset.
        /// </summary>
        public float Duration
        {
            get => _duration;
            set => _duration = value;
        }

        public TaltaLorCountDown()
        {
        }

        public TaltaLorCountDown(float duration)
        {
            _duration = duration;
        }

        public void SetDuration(float duration)
        {
            _duration = duration;
        }

        /// <summary>
        /// A countdown started with a duration of zero or less completes on its next Tick.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (!_isRunning)
                return;

            _current -= deltaTime;
            if (_current > 0f)
                return;

            _current = 0f;
            _isRunning = false;
            OnCompleted?.Invoke();
        }

        public bool IsCompleted()
        {
            return !_isRunning;
        }

        /// <summary>
        /// Restarts from Duration.
        /// </summary>
        public void Reset()
        {
            _current = _duration;
            _isRunning = true;
        }

        /// <summary>
        /// Stops at zero, completed, without raising OnCompleted.
        /// </summary>
        public void ResetCurrentToZero()
        {
            _current = 0f;
            _isRunning = false;
        }
    }
}
