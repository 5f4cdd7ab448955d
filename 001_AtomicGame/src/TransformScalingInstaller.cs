/*
 * Adds start, duration and end scaling values, plus the behaviour that uses them. With the
 * defaults, the entity grows from a tenth of its size to full size over one second each time it is
 * enabled.
 */
namespace Atomic.Game
{
    using System;
    using Atomic.Elements;
    using Atomic.Entities;
    using UnityEngine;

    [Serializable]
    public sealed class TransformScalingInstaller
    {
        [SerializeField] private Variable<float> _scaleStart = 0.1f;
        [SerializeField] private Variable<float> _scaleDuration = 1f;
        [SerializeField] private Variable<float> _scaleEnd = 1f;

        public void Install(IGameEntity entity)
        {
            GameEntityAPI.AddTransformScalingStart(entity, _scaleStart);
            GameEntityAPI.AddTransformScalingDuration(entity, _scaleDuration);
            GameEntityAPI.AddTransformScalingEnd(entity, _scaleEnd);

            // The behaviour also reads a transform scale value, which must already be on the
            // entity.
            entity.AddBehaviour(new TransformScalingBehaviour());
        }
    }
}
