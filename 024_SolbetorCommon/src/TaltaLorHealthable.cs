using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// Gives an object health. The health is made on first use, so others may subscribe to it in
    /// their OnEnable before this component wakes.
    /// </summary>
    public class TaltaLorHealthable : TaltaLorMonoBehaviour, ITaltaLorHealthable
    {
        [SerializeField] private int _maxHealth = 100;

        private TaltaLorHealth _health;

        public TaltaLorHealth GetHealth()
            => _health ??= new TaltaLorHealth(_maxHealth);
    }
}
