/*
 * Behaviour that registers the entity's transform position with the target system on enable,
 * updates it every fixed tick, and unregisters the entity on disable.
 */
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game
{
    public sealed class GameEntityTargetSystemBehaviour
        : IGameEntityEnable, IGameEntityDisable, IGameEntityFixedTick
    {
        // Instance Variables
        private readonly IGameEntityTargetSystem _targetSystem
            = GameEntityTargetSystem.Instance;

        // Methods
        public void Enable(IGameEntity entity) =>
            _targetSystem.Register(entity, entity.GetTransform().position);

        public void Disable(IGameEntity entity)
            => _targetSystem.Unregister(entity);

        /// <summary>
        /// Updates are dropped by the target system while the entity is not registered.
        /// </summary>
        public void FixedTick(IGameEntity entity, float deltaTime) =>
            _targetSystem.UpdatePosition(entity, entity.GetTransform().position);
    }
}
