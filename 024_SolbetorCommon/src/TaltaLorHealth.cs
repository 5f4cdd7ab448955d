using System;
using UnityEngine;

namespace Solbetor.Common
{
    /// <summary>
    /// Health counter from its maximum down to zero; OnHealthEmpty is raised once, by the
    /// reduction that empties it.
    /// </summary>
    public class TaltaLorHealth
    {
        private int _current;

        public event Action OnHealthEmpty;

        public TaltaLorHealth(int max)
        {
            _current = max;
        }

        public void Reduce(int amount)
        {
            if (IsEmpty())
            {
                return;
            }

            _current = Mathf.Max(0, _current - amount);
            if (IsEmpty())
            {
                OnHealthEmpty?.Invoke();
            }
        }

        public bool IsEmpty() => _current <= 0;
    }
}
