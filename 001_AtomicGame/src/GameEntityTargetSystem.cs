/*
 * Scene singleton that finds the nearest matching target. It keeps each registered entity's
 * position in a dictionary and in a spatial grid with 7-unit cells. Register, Unregister and
 * UpdatePosition change both stores together. TryGetTarget takes candidates from the grid and
 * filters them by the predicate and by exact squared distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game
{
    public sealed class GameEntityTargetSystem
        : TaltaLorSingleton<GameEntityTargetSystem>, IGameEntityTargetSystem
    {
        // Constants
        private const float CellSize = 7f;

        // Instance Variables
        private readonly Dictionary<IGameEntity, Vector3> _positions = new();
        private readonly EntityTargetGrid<IGameEntity> _grid = new(CellSize);

        public void Register(IGameEntity target, Vector3 position)
        {
            _positions[target] = position;
            _grid.Add(target, position);
        }

        public void Unregister(IGameEntity target)
        {
            _positions.Remove(target);
            _grid.Remove(target);
        }

        public void UpdatePosition(IGameEntity target, Vector3 position)
        {
            // A position update for an entity that is not registered is ignored, so updates never
            // add targets.
            if (!_positions.ContainsKey(target))
                return;

            _positions[target] = position;
            _grid.UpdatePosition(target, position);
        }

        public bool TryGetTarget(Vector3 position, float radius,
            Predicate<IGameEntity> predicate, out IGameEntity target)
        {
            target = null;
            // Squared distances avoid square roots. For example, radius 3 gives 9, and an entity 2
            // away (squared 4) passes.
            var radiusSq = radius * radius;
            var closestSq = float.MaxValue;

            foreach (var entity in _grid.Query(position, radius))
            {
                if (!predicate(entity))
                    continue;

                // This lookup depends on every entity in the grid also being in _positions, which
                // Register and Unregister maintain together.
                var entitySq = (_positions[entity] - position).sqrMagnitude;

                // Grid candidates are checked against the exact radius here. Because the
                // comparison uses >=, an equally close later entity does not replace the one found
                // first.
                if (entitySq > radiusSq || entitySq >= closestSq)
                    continue;

                closestSq = entitySq;
                target = entity;
            }

            return target is not null;
        }

        private void OnDrawGizmosSelected() => _grid.DrawGizmos();
    }
}
