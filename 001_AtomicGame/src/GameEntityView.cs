/*
 * Entity view whose EntityType is its assigned factory's name, which is also the key that
 * GameEntityViewPool groups views by.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public class GameEntityView : EntityView<IGameEntity>, IGameEntityView
    {
        // Members
        [Space]
        [Header(nameof(GameEntity))]
        [SerializeField] private GameEntityFactory _factory;
        
        // Properties
        public string EntityType => _factory.EntityType;
        IGameEntity IGameEntityView.Entity => Entity;
    }
}
