/*
 * Helpers that resolve a game entity from a collider and move entities in and out of pools.
 * Renting records the source pool on the entity. GameEntityPoolReturn reads that record back to
 * choose where to return, and falls back to deactivating the GameObject.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public static class GameEntityUseCase
    {
        /// <summary>
        /// Looks first for an IGameEntity component on the collider's GameObject, then for an
        /// IGameEntityView there and takes its Entity; the view path returns true even when that
        /// Entity is null.
        /// </summary>
        public static bool TryGameEntity
        (this Collider collider, out IGameEntity gameEntity)
        {
            bool result = collider
               .TryGetComponent(out gameEntity);

            if (result == false)
            {
                if (collider.TryGetComponent(out IGameEntityView view))
                {
                    gameEntity = view.Entity;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Stamps the renting pool onto the entity so GameEntityPoolReturn can send it back; an
        /// existing Pool variable is reused, otherwise one is added.
        /// </summary>
        public static IGameEntity GameEntityRent(this IGameEntityPool pool)
        {
            IGameEntity entity = pool.Rent();

            if (GameEntityAPI.HasPool(entity))
            {
                GameEntityAPI.GetPool(entity).Value = pool;
            }
            else
            {
                GameEntityAPI.AddPool(
                    entity,
                    new ReactiveVariable<IGameEntityPool>(pool)
                );
            }

            return entity;
        }

        public static IGameEntity GameEntityRent
        (this GameSceneEntityPrefabPool pool, GameSceneEntity prefab)
        {
            IGameEntity entity = pool.Rent(prefab);

            // Unlike the other overload this never adds a PrefabPool value; an entity without one
            // keeps none.
            if (GameEntityAPI.HasPrefabPool(entity))
            {
                GameEntityAPI.GetPrefabPool(entity).Value = pool;
            }

            return entity;
        }

        public static void GameEntityPoolReturn(this IGameEntity entity)
        {
            // Return order: the recorded pool, then the recorded prefab pool, else the GameObject
            // is only deactivated.
            if (GameEntityAPI.HasPool(entity) &&
                GameEntityAPI.GetPool(entity).Value != null)
            {
                GameEntityAPI.GetPool(entity)
                   .Value.Return(entity);
            }
            else if (GameEntityAPI.HasPrefabPool(entity) &&
                     GameEntityAPI.GetPrefabPool(entity)
                         .Value != null)
            {
                GameEntityAPI.GetPrefabPool(entity)
                   .Value.Return(entity);
            }
            else
            {
                GameEntityAPI.GetGameObject(entity)
                   .SetActive(false);
            }

            // Runs after whichever branch above ran, including plain deactivation.
            if (GameEntityAPI.HasPoolReturnCommand(entity))
            {
                GameEntityAPI.GetPoolReturnCommand(entity)
                   .Invoke();
            }
        }
    }
}
