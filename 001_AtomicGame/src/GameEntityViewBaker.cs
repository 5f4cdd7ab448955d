using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Abstract baker for game entities that needs a GameEntityView on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(GameEntityView))]
    public abstract class GameEntityViewBaker 
        : EntityBakerOptimized<string, IGameEntity, GameEntityView, 
            Args<IGameContext>>
    {

    }
}
