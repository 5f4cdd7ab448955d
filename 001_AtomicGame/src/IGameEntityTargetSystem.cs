using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Registry of target entities by position, queried for the nearest one in range.
    /// </summary>
    public interface IGameEntityTargetSystem
    {
        void Register(IGameEntity target, Vector3 position);
        void Unregister(IGameEntity target);
        void UpdatePosition(IGameEntity target, Vector3 position);
        bool TryGetTarget(Vector3 position, float radius, Predicate<IGameEntity> predicate, out IGameEntity target);
    }
}
