using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Singleton world view that picks an entity's view by its world entity type string, the key
    /// under which the pool groups views.
    /// </summary>
    [RequireComponent(typeof(GameEntityViewPool))]
    public sealed class GameEntityWorldView 
        : EntityWorldViewSingleton<string, IGameEntity, GameEntityView>
    {
        // Methods
        protected override string GetKey(IGameEntity entity)
            => entity.GetWorldEntityType().Value;
    }
}
