/*
 * Adds to an entity its GameObject, its Transform, and variables for the forward, position,
 * rotation and scale of that transform. The caller supplies the transform because this class is
 * not an entity installer.
 */
using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    [Serializable]
    public sealed class TransformInstaller
    {
        public void Install(IGameEntity entity, Transform transform)
        {
            // Add Instance Variables
            entity.AddGameObject(transform.gameObject);
            // Each variable below wraps this transform, so it reads and writes the live transform
            // rather than a copy made now.
            entity.AddTransform(transform);
            entity.AddTransformForward(new TransformForwardVariable(transform));
            entity.AddTransformPosition(new TransformPositionVariable(transform));
            entity.AddTransformRotation(new TransformRotationVariable(transform));
            entity.AddTransformScale(new TransformScaleVariable(transform));
        }
    }
}
