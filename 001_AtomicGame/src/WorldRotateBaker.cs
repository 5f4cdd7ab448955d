using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Overrides the rotate speed only when the optional speed is active.
    /// </summary>
    [Serializable]
    public sealed class WorldRotateBaker : IGameEntityInstaller
    {
        // Members
        [SerializeField] private Optional<float> _rotationSpeed;

        // Methods
        public void Install(IGameEntity entity)
        {
            // Speed
            if (_rotationSpeed.Active)
                entity.SetWorldRotateSpeed(new Const<float>(_rotationSpeed));
        }
    }
}
