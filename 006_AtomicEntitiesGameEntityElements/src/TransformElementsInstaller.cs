/*
 * Called by an installer with the transform to expose. It adds that transform's GameObject, the
 * transform itself, and forward, position, rotation and scale variables built on the transform.
 */
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    [System.Serializable]
    public sealed class TransformElementsInstaller
    {
        public void Install(IGameEntity entity, Transform transform)
        {
            // Root
            entity.AddGameObject(transform.gameObject);
            
            // Transform
            entity.AddTransform(transform);
            // The forward variable reads and writes transform.forward on each access.
            entity.AddTransformForward(new TransformForwardVariable(transform));
            entity.AddTransformPosition(new TransformPositionVariable(transform));
            entity.AddTransformRotation(new TransformRotationVariable(transform));
            entity.AddTransformScale(new TransformScaleVariable(transform));
        }
    }
}
