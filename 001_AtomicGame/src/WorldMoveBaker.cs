using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Overrides the move speed only when the optional speed is active; otherwise the entity keeps
    /// its existing speed.
    /// </summary>
    [Serializable]
    public sealed class WorldMoveBaker : IGameEntityInstaller
    {
        // Members
        [SerializeField] private Optional<float> _moveSpeed;

        // Methods
        public void Install(IGameEntity entity)
        {
            // Speed
            if (_moveSpeed.Active)
                entity.SetWorldMoveSpeed(new Const<float>(_moveSpeed));
        }
    }
}
