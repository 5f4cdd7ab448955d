/*
 * Asset, created from the Atomic/GameEntity menu, that collects game entity factories and looks
 * each one up by its EntityType.
 */
using UnityEngine;
using Atomic.Entities;

namespace Atomic.Game
{
    [CreateAssetMenu(fileName = nameof(GameEntityCatalog), 
        menuName =("Atomic/GameEntity/" + nameof(GameEntityCatalog)))]
    public class GameEntityCatalog 
        : EntityCatalog<string, IGameEntity, GameEntityFactory, Args<IGameContext>>
    {
        /// <summary>
        /// The key is the factory asset's name, so two factories with the same name collide.
        /// </summary>
        protected override string GetKey(GameEntityFactory factory)
            => factory.EntityType;
    }
}
