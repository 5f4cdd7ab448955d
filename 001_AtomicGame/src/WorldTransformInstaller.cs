using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Adds the entity's reactive world position, rotation and scale; scale starts at one, and
    /// position and rotation keep their default values.
    /// </summary>
    [Serializable]
    public sealed class WorldTransformInstaller : IGameEntityInstaller
    {
        // Methods
        public void Install(IGameEntity entity)
        {
            entity.AddWorldPosition(new ReactiveVector3());
            entity.AddWorldRotation(new ReactiveQuaternion());
            entity.AddWorldScale(new ReactiveVector3(Vector3.one));
        }
    }
}
