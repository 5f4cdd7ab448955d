using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Pool of game entity views grouped by each view's EntityType string, the factory asset name.
    /// </summary>
    public sealed class GameEntityViewPool 
        : EntityViewPool<string, IGameEntity, GameEntityView>
    {
        // Methods
        protected override string GetKey(GameEntityView view)
            => view.EntityType;
    }
}
