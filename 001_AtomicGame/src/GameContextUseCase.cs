/*
 * Extension methods that spawn and despawn game entities through the context's entity pool and
 * entity world.
 */
using System.Collections.Generic;
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public static class GameContextUseCase
    {
        public static IGameEntity SpawnEntityInWorld(this IGameContext gameContext, GameEntityFactory factory, Vector3 position, Quaternion rotation)
        {
            // The entity is rented by the factory's type key and given its position and rotation
            // before it is added to the world, so it enters the world already placed.
            var entity = gameContext.GetEntityPool().Rent(factory.EntityType);
            entity.GetWorldPosition().Value = position;
            entity.GetWorldRotation().Value = rotation;
            gameContext.GetEntityWorld().Add(entity);
            return entity;
        }
        
        public static bool DespawnEntityInWorld(this IGameContext gameContext, IGameEntity entity)
        {
            // The entity goes back to the pool only after a successful removal. An entity that is
            // not in this world, or is removed twice, is never returned.
            if (!gameContext.GetEntityWorld().Remove(entity)) return false;
            gameContext.GetEntityPool().Return(entity);
            return true;
        }
    }
}
