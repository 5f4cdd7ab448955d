/*
 * Assigns each item of type T a spot on rings around this object's position so that no two spots
 * overlap, keeping one handle per item. Put drops any earlier spot for the item, asks the current
 * allocation mode for an offset, and stores a handle with that offset and the item's radius.
 * Priority mode tests four compass slots per ring and favours the one nearest the item, while
 * Distributed mode spreads items over evenly spaced rays. Both reject any spot closer to a stored
 * handle than their two radii added together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Modules.AI.Positioning
{
    public class KungFuCircle<T> : TaltaLorMonoBehaviour
    {
        // ReSharper disable once Unity.RedundantSerializeFieldAttribute
        [SerializeField] private float _radius = 5f; // Radius of the circle
        // ReSharper disable once Unity.RedundantSerializeFieldAttribute
        [SerializeField] private float _ringSpacing = 1f; // Distance between rings
        // ReSharper disable once Unity.RedundantSerializeFieldAttribute
        [SerializeField] private int _rays = 32; // Number of checking rays
        /// <summary>
        /// Picks the placement strategy used by Put; any other value makes Put throw.
        /// </summary>
        [SerializeField] private AllocationMode _allocationMode;
        /// <summary>
        /// Degrees added to every ray angle in Distributed mode, turning the whole fan of rays
        /// about the vertical axis.
        /// </summary>
        [SerializeField] private float _rayAngleOffset;
        /// <summary>
        /// Keyed by item, so each item holds at most one spot; the handles are read back to test
        /// overlap and to score spacing.
        /// </summary>
        private readonly Dictionary<T, PositionHandle> _items = new Dictionary<T, PositionHandle>(); // List of positions to avoid

        /// <summary>
        /// Handles store offsets from this position, so moving the circle moves every spot with it.
        /// </summary>
        public Vector3 Center
        {
            get => transform.position;
            set => transform.position = value;
        }

        public float Radius => _radius;

        /// <summary>
        /// Later placements treat the whole circle as free, while handles already given out still
        /// report positions.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        public void Put(T item, Vector3 itemPosition, float radius, out PositionHandle handle)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Removing first keeps the item's old spot from blocking its new one and keeps Add
            // from throwing on a duplicate key.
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
        /// Rings grow outward from _radius in steps of _ringSpacing, e.g. 5, 6, 7 with the
        /// defaults, until a pass finds any free slot.
        /// </summary>
        private Vector3 FindPriorityOffset(Vector3 itemPosition, float agentRadius)
        {
            // Slots from inner rings stay in this list, so each later pass weighs every earlier
            // slot along with the four new ones.
            List<Slot> slots = new();
            int ring = 0;

            while (true)
            {
                float distance = _radius + (ring * _ringSpacing);
                AddPriorityRing(slots, distance);

                foreach (Slot slot in slots)
                {
                    // Only the forward slot of the first ring wins outright when free, whatever
                    // the item's position.
                    if (IsOffsetAvailable(slot.Offset, agentRadius) && ring == 0 && slot.Priority == 0)
                    {
                        return slot.Offset;
                    }
                }

                Slot bestSlot = default;
                bool found = false;
                float closestDistanceSqr = float.MaxValue;
                int bestPriority = int.MaxValue;

                foreach (Slot slot in slots)
                {
                    if (!IsOffsetAvailable(slot.Offset, agentRadius))
                    {
                        continue;
                    }

                    Vector3 slotPosition = Center + slot.Offset;
                    float distanceSqr = (itemPosition - slotPosition).sqrMagnitude;

                    // Takes the free slot nearest the item; an exact tie goes to the lower rank,
                    // ordered forward, left, right, back.
                    bool better = distanceSqr < closestDistanceSqr ||
                        (distanceSqr.Equals(closestDistanceSqr) && slot.Priority < bestPriority);

                    if (!better)
                    {
                        continue;
                    }

                    bestSlot = slot;
                    closestDistanceSqr = distanceSqr;
                    bestPriority = slot.Priority;
                    found = true;
                }

                if (found)
                {
                    return bestSlot.Offset;
                }

                ring++;
            }
        }

        private void AddPriorityRing(List<Slot> slots, float distance)
        {
            // Flattens the facing onto the ground plane; a facing nearly straight up or down
            // (length under 0.01) falls back to world forward.
            Vector3 forward = transform.forward;
            forward.y = 0f;

            if (forward.sqrMagnitude < 0.0001f)
            {
                forward = Vector3.forward;
            }

            forward.Normalize();
            // This cross product points to the transform's right on the ground, so its negation
            // gives the left slot.
            Vector3 left = Vector3.Cross(Vector3.up, forward);

            slots.Add(new Slot(forward * distance, (int)PriorityDirection.Forward));
            slots.Add(new Slot(-left * distance, (int)PriorityDirection.Left));
            slots.Add(new Slot(left * distance, (int)PriorityDirection.Right));
            slots.Add(new Slot(-forward * distance, (int)PriorityDirection.Back));
        }

        private Vector3 FindDistributedOffset(float agentRadius)
        {
            if (_rays <= 0)
            {
                throw new InvalidOperationException("KungFuCircle requires at least one ray.");
            }

            float ringDistance = _radius;
            // A random start varies which free ray is checked first, and the first one checked
            // wins ties.
            int startRay = UnityEngine.Random.Range(0, _rays);
            Vector3 bestOffset = default;
            float bestScore = float.MinValue;
            bool found = false;

            for (int i = 0; i < _rays; i++)
            {
                int rayIndex = (startRay + i) % _rays;
                // With 32 rays the step is 11.25 degrees, so ray 4 with no offset sits at 45;
                // angles turn world forward, not the transform's facing.
                float angle = _rayAngleOffset + rayIndex * (360f / _rays);
                Vector3 offset = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward * ringDistance;

                if (!IsOffsetAvailable(offset, agentRadius))
                {
                    continue;
                }

                // Score is the squared distance to the nearest stored spot, so the free ray
                // farthest from every other item wins.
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

            // Placement moves outward only when every ray on the base ring is blocked.
            return FindNextDistributedRingOffset(agentRadius);
        }

        private float CalculateDistributionScore(Vector3 offset)
        {
            if (_items.Count == 0)
            {
                // With nothing stored every ray scores the same, so the random start decides.
                return 1f;
            }

            Vector3 position = Center + offset;
            float closestDistanceSqr = float.MaxValue;

            foreach (PositionHandle item in _items.Values)
            {
                float distanceSqr = (position - item.Position).sqrMagnitude;

                if (distanceSqr < closestDistanceSqr)
                {
                    closestDistanceSqr = distanceSqr;
                }
            }

            return closestDistanceSqr;
        }

        /// <summary>
        /// Starts at ring 1 because the base ring was already found full, and takes the first free
        /// ray per ring without scoring.
        /// </summary>
        private Vector3 FindNextDistributedRingOffset(float agentRadius)
        {
            int ring = 1;

            while (true)
            {
                float distance = _radius + (ring * _ringSpacing);
                int startRay = UnityEngine.Random.Range(0, _rays);

                for (int i = 0; i < _rays; i++)
                {
                    int rayIndex = (startRay + i) % _rays;
                    float angle = _rayAngleOffset + rayIndex * (360f / _rays);
                    Vector3 offset = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward * distance;

                    if (IsOffsetAvailable(offset, agentRadius))
                    {
                        return offset;
                    }
                }

                ring++;
            }
        }

        private bool IsOffsetAvailable(Vector3 offset, float radius)
        {
            Vector3 position = Center + offset;

            foreach (PositionHandle item in _items.Values)
            {
                Vector3 itemPosition = item.Position;
                float minDistance = radius + item.Radius;

                // Squared lengths skip a square root; with radii 0.5 and 0.5, a spot 0.9 away is
                // blocked and one exactly 1 away is allowed.
                if ((position - itemPosition).sqrMagnitude < minDistance * minDistance)
                {
                    return false;
                }
            }

            return true;
        }

        [Serializable]
        public struct PositionHandle
        {
            private Vector3 _offset;
            private float _radius;
            private KungFuCircle<T> _owner;

            public float Radius => _radius;
            /// <summary>
            /// Recomputed from the owner's current Center on every read rather than held as a world
            /// position.
            /// </summary>
            public Vector3 Position => _owner.Center + _offset;

            internal PositionHandle(KungFuCircle<T> owner, Vector3 offset, float radius)
            {
                _owner = owner;
                _offset = offset;
                _radius = radius;
            }
        }

        /// <summary>
        /// A candidate offset in Priority mode with its direction rank; lower ranks win distance
        /// ties.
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
            Priority,
            Distributed
        }

        private enum PriorityDirection
        {
            Forward,
            Left,
            Right,
            Back
        }

        private void OnDrawGizmosSelected()
        {
            _ = Application.isPlaying;
        }
    }
}
