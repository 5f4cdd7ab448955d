/*
 * Singleton that keeps the spatial grid of targets current and answers nearest-target searches.
 * Targets and detectors register through Enable and leave through Disable. Every _tickInterval
 * seconds, Tick refreshes the grid cells of registered moving targets and then runs each detector
 * whose sensor is on, so the detectors see the refreshed grid. TryFindTarget searches in two
 * passes. The first is a grid query around a position with alive, lock and caller filters. The
 * second is FindTarget, which keeps candidates that lie inside the search area and pass a second
 * predicate, and returns the one closest to the area's origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atomic.Elements;
using Solbetor.Core;
using Solbetor.Core.Module;
using UnityEngine;

namespace Solbetor.Common.Module
{
    public sealed class TaltaLorTargetSystem : TaltaLorSingleton<TaltaLorTargetSystem>
    {
        // 등록 리스트
        private readonly List<ITaltaLorTarget> _movingTargets = new();
        private readonly List<TaltaLorTargetDetector> _detectors = new();

        // 그리드 갱신 주기
        [SerializeField] private float _cellSize = 5f;
        /// <summary>
        /// Seconds between grid refreshes. At most one tick runs per frame, so when frames take
        /// longer than this interval, it ticks every frame.
        /// </summary>
        [SerializeField] private float _tickInterval = 0.1f;

        /// <summary>
        /// Made on first use, so targets that wake before the system find it too.
        /// </summary>
        public TaltaLorTargetHashGrid Grid => _grid ??= new TaltaLorTargetHashGrid(_cellSize);
        private TaltaLorTargetHashGrid _grid;
        /// <summary>
        /// Starts at 0, so the first Update ticks at once.
        /// </summary>
        private float _timer = 0f;

        public bool TryFindTarget(
            Vector3 fromPos,
            float radius,
            TaltaLorTargetSearchArea targetSearchArea,
            out ITaltaLorTarget target,
            bool onlyIsNotLocked = false,
            bool onlyIsAlive = true,
            IPredicate<ITaltaLorTarget> conditionCandidate = null,
            IPredicate<ITaltaLorTarget> conditionTarget = null)
        {
            target = null;

            // Goes through the singleton Instance rather than this, and finds nothing when no
            // instance exists.
            TaltaLorTargetSystem system = Instance;
            if (system == null || system.Grid == null)
            {
                return false;
            }

            // 1차 : grid에서 후보 수집
            List<ITaltaLorTarget> candidates = new List<ITaltaLorTarget>();

            // The grid query covers a square of cells, so the radius here only bounds the
            // candidate set; the search area decides which targets are actually in range.
            foreach (var t in system.Grid.Query(fromPos, radius))
            {
                // Dead targets are skipped by default; locked targets are skipped only when
                // onlyIsNotLocked is set.
                if (onlyIsAlive && !t.IsAlive)
                {
                    continue;
                }

                if (onlyIsNotLocked && t.IsLocked)
                {
                    continue;
                }

                // 후보 조건
                if (conditionCandidate != null && !conditionCandidate.Invoke(t))
                {
                    continue;
                }

                candidates.Add(t);
            }

            if (candidates.Count == 0)
            {
                return false;
            }

            target = FindTarget(candidates, targetSearchArea, conditionTarget);

            return target != null;
        }

        private void Update()
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                Tick();
                // Reset to the full interval, not adjusted by how far the timer went below zero.
                _timer = _tickInterval;
            }
        }

        // --- Enable / Disable ---
        public void Enable(ITaltaLorTarget target)
        {
            // Registering twice does nothing, so each target is refreshed at most once per tick.
            if (!_movingTargets.Contains(target))
            {
                _movingTargets.Add(target);
            }
        }

        public void Disable(ITaltaLorTarget target)
        {
            _movingTargets.Remove(target);
        }

        public void Enable(TaltaLorTargetDetector targetDetector)
        {
            if (!_detectors.Contains(targetDetector))
            {
                _detectors.Add(targetDetector);
            }
        }

        public void Disable(TaltaLorTargetDetector targetDetector)
        {
            _detectors.Remove(targetDetector);
        }

        // --- Grid Tick ---
        private void Tick()
        {
            for (int i = 0; i < _movingTargets.Count; i++)
            {
                // Only TaltaLorBaseTarget instances get their grid cell refreshed; other moving
                // targets stay in the cell they were filed under.
                if (_movingTargets[i] is not TaltaLorBaseTarget target)
                {
                    continue;
                }
                target.CheckGridCellTick();
            }

            // The enabled detectors are copied before the loop, so SensorEnabled is read once per
            // tick. A detector that enables or disables itself or others during DetectWithInvoke
            // changes the _detectors list but not the copy being enumerated.
            var enabledDetectors = _detectors.Where(d => d.SensorEnabled).ToList();
            foreach (var detector in enabledDetectors)
            {
                detector.DetectWithInvoke();
            }
        }

        // --- 타깃 찾기 ---
        private ITaltaLorTarget FindTarget(
            IReadOnlyList<ITaltaLorTarget> targets,
            in TaltaLorTargetSearchArea area,
            IPredicate<ITaltaLorTarget> condition)
        {
            ITaltaLorTarget nearest = null;
            float nearestSqr = float.MaxValue;

            Vector3 originPos = area.Origin;

            foreach (var t in targets)
            {
                Vector3 pos = t.Transform.position;

                // Contains applies the radius, angle and height checks, measured from the area's
                // offset centre.
                if (!area.Contains(pos, out _))
                {
                    continue;
                }

                if (condition != null && !condition.Invoke(t))
                {
                    continue;
                }

                // Distance is full 3D from area.Origin, not from the offset centre used by
                // Contains. On ties, the earlier candidate stays.
                float sqr = (pos - originPos).sqrMagnitude;
                if (sqr < nearestSqr)
                {
                    nearest = t;
                    nearestSqr = sqr;
                }
            }

            return nearest;
        }

        private void OnDrawGizmos()
        {
            if (!isDebugging)
            {
                return;
            }

            if (Grid == null)
            {
                return;
            }

            // 셀 시각화
            foreach (var key in Grid.GetAllCellKeys())
            {
                // Cell key x and y map to world x and z, and half a cell is added, so key (1, -1)
                // with cell size 5 is drawn centred at (7.5, 0.1, -2.5).
                Vector3 cellCenter = new Vector3(
                    key.x * _cellSize + _cellSize / 2,
                    0.1f,
                    key.y * _cellSize + _cellSize / 2
                );

                Vector3 cellSize = new Vector3(_cellSize, 0.1f, _cellSize);

                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(cellCenter, cellSize);

                foreach (var target in Grid.GetTargetsInCell(key))
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawSphere(target.Transform.position + Vector3.up * 0.5f, 0.2f);
                }
            }
        }
    }
}
