/*
 * Abstract base for installers that fill a game entity through Install.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public abstract class GameEntityInstaller : IGameEntityInstaller
    {
        // Methods
        public abstract void Install(IGameEntity entity); 
    }
}
