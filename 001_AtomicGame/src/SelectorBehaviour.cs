namespace Atomic.Game
{
    using System.Collections.Generic;
    using Elements;
    using Entities;
    using UnityEngine;

    /// <summary>
    /// Keeps the set of colliders currently inside the entity's trigger. At a fixed interval it
    /// picks the nearest one inside a symmetric view cone. When that choice changes, it fires
    /// deselect for the old target before select for the new one. Trigger enter and exit callbacks
    /// edit the set, and only Tick reads it.
    /// </summary>
    public sealed class SelectorBehaviour : IGameEntityInit, IGameEntityTick
    {
        /// <summary>
        /// The set is created with capacity for buffer entries, 32 by default.
        /// </summary>
        private readonly HashSet<Collider> _colliders;
        private readonly ICooldown _interval;

        private Transform _transform;
        private readonly float _cosLeft;
        private readonly float _cosRight;
        private Collider _lastFound;

        private ICommand<Collider> _selectedCommand;
        private ICommand<Collider> _deselectedCommand;

        public SelectorBehaviour(ICooldown interval, IValue<float> viewAngle, int buffer = 32)
        {
            _interval = interval;
            _colliders = new HashSet<Collider>(buffer);
            // The cone uses half the view angle on each side. For example, 90° gives cos 45° ≈
            // 0.707. The angle is read only here, so later changes to viewAngle have no effect.
            _cosLeft = Mathf.Cos(viewAngle.Value / 2f * Mathf.Deg2Rad);
            _cosRight = _cosLeft;
        }

        /// <summary>
        /// The transform, the trigger commands and both selector commands must already be on the
        /// entity when Init runs.
        /// </summary>
        public void Init(IGameEntity entity)
        {
            _transform = GameEntityAPI.GetTransform(entity);
            GameEntityAPI.GetTriggerEnterCommand(entity).AddAction(OnEnterAction);
            GameEntityAPI.GetTriggerExitCommand(entity).AddAction(OnExitAction);

            _selectedCommand = GameEntityAPI.GetSelectorSelectedCommand(entity);
            _deselectedCommand = GameEntityAPI.GetSelectorDeselectedCommand(entity);
        }

        private void OnEnterAction(Collider c)
        {
            if (c == null)
            {
                return;
            }

            _colliders.Add(c);
        }

        private void OnExitAction(Collider c)
        {
            if (c == null)
            {
                return;
            }

            _colliders.Remove(c);
        }

        /// <summary>
        /// The cooldown is ticked every frame. The search runs only when it completes, and
        /// resetting it right away restarts the interval.
        /// </summary>
        public void Tick(IGameEntity entity, float deltaTime)
        {
            _interval.Tick(deltaTime);
            if (!_interval.IsCompleted())
            {
                return;
            }

            _interval.ResetTime();
            // Unity reports destroyed colliders as equal to null, so they are purged before the
            // search.
            _colliders.RemoveWhere(c => c == null);

            var closest = ColliderUseCase.FindClosestColliderInAngleRange(
                _transform,
                _cosLeft,
                _cosRight,
                _colliders
            );

            // Deselect is sent before select, so listeners clear the old target before the new one
            // is set.
            if (_lastFound != closest)
            {
                if (_lastFound != null)
                {
                    _deselectedCommand.Invoke(_lastFound);
                }

                _lastFound = closest;

                if (_lastFound != null)
                {
                    _selectedCommand.Invoke(_lastFound);
                }
            }
        }
    }
}
