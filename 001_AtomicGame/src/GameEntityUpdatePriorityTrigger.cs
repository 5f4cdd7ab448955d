/*
 * Trigger that subscribes to an entity's world update priority and calls the callback with that
 * entity on each notification, ignoring the new value.
 */
using Atomic.Elements;
using Atomic.Entities;
using System;

namespace Atomic.Game
{
    public sealed class GameEntityUpdatePriorityTrigger
        : SubscriptionEntityTrigger<IGameEntity, Subscription<EntityUpdatePriority>>
    {
        // Methods
        protected override Subscription<EntityUpdatePriority> Track(
            IGameEntity entity, Action<IGameEntity> callback)
            => entity.GetWorldEntityUpdatePriority().Subscribe(_ => callback(entity));
    }
}
