/*
 * Gives each registered item an offset around this component's transform position so that items
 * with radii spread out without overlapping. Put drops any earlier entry for the item, picks an
 * offset using the configured allocation mode, and stores and returns a handle whose position
 * follows the transform as it moves. Priority mode tests the forward, left, right and back points
 * of rings that grow outward. Distributed mode scans evenly spaced rays for the free point
 * farthest from existing entries. Both modes reject a point that comes closer to any stored handle
 * than the sum of their radii.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;
using Random = UnityEngine.Random;

namespace Solbetor.Ai
{
    /// <summary>
    /// 대상들이 포지션 기준으로 진형한다. 대상과 결합하지 않으며 단순 포지션 데이터만 유지한다.
    /// </summary>
    public class KungFuCircle<T> : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Only the offset is fixed when the handle is issued; Position adds the owner's current
        /// Center, so the handle tracks the circle when it moves.
        /// </summary>
        [Serializable]
        public struct PositionHandle
        {
            private Vector3 _offset;
            private float _radius;
            private KungFuCircle<T> _owner;

            public float Radius => _radius;

            public Vector3 Position => _owner.Center + _offset;

            internal PositionHandle(KungFuCircle<T> owner, Vector3 offset, float radius)
            {
                _owner = owner;
                _offset = offset;
                _radius = radius;
            }
        }

        /// <summary>
        /// Priority holds a PriorityDirection value and breaks distance ties, with the lower value
        /// winning.
        /// </summary>
        private readonly struct Slot
        {
            public readonly Vector3 Offset;
            public readonly int Priority;

            public Slot(Vector3 offset, int priority)
            {
                Offset = offset;
                Priority = priority;
            }
        }

        public enum AllocationMode
        {
            /// <summary>
            /// 위치 확정 순서를 우선한다. Center +Z → -X → +X → -Z ring, 다음 ring, ...
            /// </summary>
            Priority,

            /// <summary>
            /// 이미 확보된 위치와 가장 멀리 떨어진 위치를 우선한다.
            /// </summary>
            Distributed
        }

        /// <summary>
        /// The declaration order sets the tie-break order: Forward beats Left, Left beats Right,
        /// and Right beats Back.
        /// </summary>
        private enum PriorityDirection
        {
            Forward,
            Left,
            Right,
            Back
        }

        /// <summary>
        /// Distance of the first ring from Center, in both allocation modes.
        /// </summary>
        [SerializeField]
        private float _radius = 5f;

        /// <summary>
        /// Each outer ring adds this to the distance. With a radius of 5 and a spacing of 1, ring 2
        /// sits at 7.
        /// </summary>
        [SerializeField]
        private float _ringSpacing = 1f;

        /// <summary>
        /// Number of evenly spaced directions in Distributed mode, so 32 rays are 11.25 degrees
        /// apart; zero or less throws.
        /// </summary>
        [SerializeField]
        private int _rays = 32;

        [SerializeField]
        private AllocationMode _allocationMode;

        /// <summary>
        /// Degrees added to every ray angle about the world up axis.
        /// </summary>
        [SerializeField]
        private float _rayAngleOffset;

        /// <summary>
        /// The stored handles feed every overlap check and spacing score.
        /// </summary>
        private readonly Dictionary<T, PositionHandle> _items = new();

        /// <summary>
        /// Setting this moves the transform, and with it every issued handle's position.
        /// </summary>
        public Vector3 Center
        {
            get => transform.position;
            set => transform.position = value;
        }

        public float Radius => _radius;

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// 대상별 포지션 핸들을 발급한다. 이미 있으면 덮어쓴다.
        /// </summary>
        public void Put(T item, Vector3 itemPosition, float radius, out PositionHandle handle)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Removing first keeps the item's old spot from blocking its own new placement.
            _items.Remove(item);

            Vector3 offset = _allocationMode switch
            {
                AllocationMode.Priority => FindPriorityOffset(itemPosition, radius),
                AllocationMode.Distributed => FindDistributedOffset(radius),
                _ => throw new ArgumentOutOfRangeException()
            };

            handle = new PositionHandle(this, offset, radius);
            _items.Add(item, handle);
        }

        public bool Remove(T item)
        {
            return _items.Remove(item);
        }

        /// <summary>
        /// The slot list keeps growing across rings, so a free inner slot stays eligible when outer
        /// rings are added.
        /// </summary>
        private Vector3 FindPriorityOffset(Vector3 itemPosition, float agentRadius)
        {
            var priorityPositions = new List<Slot>();
            int ring = 0;

            while (true)
            {
                float distance = _radius + ring * _ringSpacing;
                AddPriorityRing(priorityPositions, distance);

                // A free forward slot on ring 0 wins at once, even when the item stands behind the
                // circle.
                foreach (Slot slot in priorityPositions)
                {
                    if (!IsOffsetAvailable(slot.Offset, agentRadius))
                    {
                        continue;
                    }

                    if (ring == 0 && slot.Priority == (int)PriorityDirection.Forward)
                    {
                        return slot.Offset;
                    }
                }

                // Otherwise the free slot nearest the item wins, and an exact distance tie goes to
                // the lower Priority.
                Slot best = default;
                bool found = false;
                float bestDistanceSqr = float.MaxValue;
                int bestPriority = int.MaxValue;

                foreach (Slot slot in priorityPositions)
                {
                    if (!IsOffsetAvailable(slot.Offset, agentRadius))
                    {
                        continue;
                    }

                    var slotPosition = Center + slot.Offset;
                    float distanceSqr = (itemPosition - slotPosition).sqrMagnitude;

                    if (distanceSqr < bestDistanceSqr ||
                        distanceSqr.Equals(bestDistanceSqr) && slot.Priority < bestPriority)
                    {
                        best = slot;
                        bestDistanceSqr = distanceSqr;
                        bestPriority = slot.Priority;
                        found = true;
                    }
                }

                if (found)
                {
                    return best.Offset;
                }

                // No slot is free yet, so the loop adds the next ring, one spacing farther out,
                // and searches again.
                ring++;
            }
        }

        private void AddPriorityRing(List<Slot> slots, float distance)
        {
            // Forward is flattened onto the horizontal plane, and world forward stands in when the
            // transform points almost straight up or down.
            Vector3 forward = transform.forward;
            forward.y = 0f;

            if (forward.sqrMagnitude < 0.0001f)
            {
                forward = Vector3.forward;
            }

            forward.Normalize();

            // Unity's left-handed axes make Cross(up, forward) the right-hand direction: up
            // (0,1,0) crossed with forward (0,0,1) gives (1,0,0).
            Vector3 right = Vector3.Cross(Vector3.up, forward);

            slots.Add(new Slot(forward * distance, (int)PriorityDirection.Forward));
            slots.Add(new Slot(-right * distance, (int)PriorityDirection.Left));
            slots.Add(new Slot(right * distance, (int)PriorityDirection.Right));
            slots.Add(new Slot(-forward * distance, (int)PriorityDirection.Back));
        }

        private Vector3 FindDistributedOffset(float agentRadius)
        {
            if (_rays <= 0)
            {
                throw new InvalidOperationException($"{nameof(KungFuCircle<T>)} requires at least one ray.");
            }

            float distance = _radius;
            // The random starting ray matters because only a strictly higher score replaces the
            // best. On ties, such as every ray scoring 1 while the circle is empty, the first free
            // ray in scan order wins.
            int start = Random.Range(0, _rays);
            Vector3 bestOffset = default;
            float bestScore = float.MinValue;
            bool found = false;

            for (int i = 0; i < _rays; i++)
            {
                int ray = (start + i) % _rays;
                var angle = _rayAngleOffset + ray * (360f / _rays);
                // Rays rotate world forward, not the transform's forward. With 32 rays and no
                // angle offset, ray 8 is at 90 degrees and points along +X at the base radius.
                Vector3 offset = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward * distance;

                if (!IsOffsetAvailable(offset, agentRadius))
                {
                    continue;
                }

                // 이미 등록된 모든 위치와의 최소 거리를 계산한다.
                float score = CalculateDistributionScore(offset);

                if (!found || score > bestScore)
                {
                    bestOffset = offset;
                    bestScore = score;
                    found = true;
                }
            }

            if (found)
            {
                return bestOffset;
            }

            // Every ray on the base ring is blocked, so the search moves to the outer rings.
            return FindNextDistributedRingOffset(agentRadius);
        }

        /// <summary>
        /// The score is the smallest squared distance to any stored handle. An empty circle returns
        /// a constant 1, so every candidate ties.
        /// </summary>
        private float CalculateDistributionScore(Vector3 offset)
        {
            if (_items.Count == 0)
            {
                return 1f;
            }

            Vector3 candidatePosition = Center + offset;
            float minDistanceSqr = float.MaxValue;

            foreach (PositionHandle item in _items.Values)
            {
                float distanceSqr = (candidatePosition - item.Position).sqrMagnitude;

                if (distanceSqr < minDistanceSqr)
                {
                    minDistanceSqr = distanceSqr;
                }
            }

            return minDistanceSqr;
        }

        /// <summary>
        /// Starting at ring 1, the first free ray in random order is returned without scoring, and
        /// the loop moves outward until one is found.
        /// </summary>
        private Vector3 FindNextDistributedRingOffset(float agentRadius)
        {
            int ring = 1;

            while (true)
            {
                float distance = _radius + ring * _ringSpacing;
                int start = Random.Range(0, _rays);

                for (int i = 0; i < _rays; i++)
                {
                    int ray = (start + i) % _rays;
                    float angle = _rayAngleOffset + ray * (360f / _rays);
                    Vector3 offset = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward * distance;

                    if (IsOffsetAvailable(offset, agentRadius))
                    {
                        return offset;
                    }
                }

                ring++;
            }
        }

        /// <summary>
        /// Squared distances avoid square roots. Exactly touching counts as free: radii of 0.5 and
        /// 0.5 at a distance of 1 pass the check.
        /// </summary>
        private bool IsOffsetAvailable(Vector3 offset, float radius)
        {
            Vector3 position = Center + offset;

            foreach (PositionHandle item in _items.Values)
            {
                Vector3 itemPosition = item.Position;
                float minDistance = radius + item.Radius;

                if ((position - itemPosition).sqrMagnitude < minDistance * minDistance)
                {
                    return false;
                }
            }

            return true;
        }

        private void OnDrawGizmosSelected()
        {
            if (!Application.isPlaying)
            {
                return;
            }
        }
    }
}
