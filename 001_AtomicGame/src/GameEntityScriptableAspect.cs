/*
 * ScriptableObject base whose subclasses Apply an aspect to a game entity and Discard it.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public abstract class GameEntityScriptableAspect : ScriptableObject, IEntityAspect<IGameEntity>
    {
        // Methods
        public abstract void Apply(IGameEntity entity);
        public abstract void Discard(IGameEntity entity);
    }
}
