/*
 * Scales the entity uniformly from a start size toward an end size over a set duration. The scale
 * restarts each time the entity is enabled: Enable snaps to the start size and resets the timer,
 * and Tick interpolates while the timer runs. Init must run first, and the duration must be
 * nonzero because Tick divides by it.
 */
namespace Atomic.Game
{
    using Atomic.Elements;
    using Atomic.Entities;
    using UnityEngine;

    public class TransformScalingBehaviour : IEntityInit<IGameEntity>, IEntityEnable<IGameEntity>, IEntityTick<IGameEntity>
    {
        /// <summary>
        /// Created with zero duration. The real duration is set in Init.
        /// </summary>
        private readonly Cooldown _timer = new(0f);

        private IVariable<Vector3> _scale;
        private IVariable<float> _scalingStart;
        private IVariable<float> _scalingDuration;
        private IVariable<float> _scalingEnd;

        public void Init(IGameEntity entity)
        {
            _scale = GameEntityAPI.GetTransformScale(entity);
            _scalingStart = GameEntityAPI.GetTransformScalingStart(entity);
            _scalingDuration = GameEntityAPI.GetTransformScalingDuration(entity);
            _scalingEnd = GameEntityAPI.GetTransformScalingEnd(entity);

            // The duration is read once here. A later change alters the division in Tick but not
            // the timer's length.
            _timer.SetDuration(_scalingDuration.Value);
        }

        public void Enable(IGameEntity entity)
        {
            _scale.Value = new (_scalingStart.Value, _scalingStart.Value, _scalingStart.Value);
            _timer.ResetTime();
        }

        public void Tick(IGameEntity entity, float deltaTime)
        {
            _timer.Tick(deltaTime);
            if (!_timer.IsCompleted())
            {
                // Clamp01 keeps the factor in 0..1. For example, duration 1 and GetTime 0.25 give
                // a factor of 0.75, so the scale is 0.1 + 0.9 × 0.75 = 0.775.
                var normalized = Mathf.Clamp01(1f - _timer.GetTime() / _scalingDuration.Value);
                var next = Mathf.Lerp(_scalingStart.Value, _scalingEnd.Value, normalized);
                _scale.Value = Vector3.one * next;
            }
        }
    }
}
