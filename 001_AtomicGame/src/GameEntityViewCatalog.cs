using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Asset, created from the Atomic/GameEntity menu, that catalogs GameEntityView entries for
    /// game entities.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(GameEntityViewCatalog),
        menuName = ("Atomic/GameEntity/" + nameof(GameEntityViewCatalog)))]
    public class GameEntityViewCatalog
        : EntityViewCatalog<IGameEntity, GameEntityView>
    {

    }
}
