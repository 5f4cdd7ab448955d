/*
 * Gives an entity a limited lifetime. It adds a cooldown, 5 by default through Cooldown's
 * conversion from a number, and the behaviour that destroys the entity when that cooldown
 * completes.
 */
namespace Atomic.Game
{
    using System;
    using Elements;
    using Entities;
    using UnityEngine;

    [Serializable]
    public sealed class LifetimeInstaller : IGameEntityInstaller
    {
        [SerializeField] private Cooldown _cooldown = 5;

        public void Install(IGameEntity entity)
        {
            GameEntityAPI.AddCooldown(entity, _cooldown);
            // LifetimeBehaviour also needs a destroy command that this installer does not add.
            entity.AddBehaviour<LifetimeBehaviour>();
        }
    }
}
