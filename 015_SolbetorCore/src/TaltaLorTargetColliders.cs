/*
 * Describes a target built from several colliders, each weighted by its share of the total
 * bounding-box volume. Subclasses supply the colliders. Awake rebuilds the part list once,
 * recording each part's bounds center in this object's local space, the largest-volume collider as
 * MainCollider, and the weight-averaged local center. Parts can then be looked up by collider, by
 * nearest center, by weighted random choice or by highest weight. Bounds is recomputed from the
 * live colliders on each access, but the stored centers are not.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// A default part has no owner and no collider, so IsValid is false. The lookups below return
    /// such a part when nothing is found.
    /// </summary>
    public readonly struct TaltaLorTargetColliderPart
    {
        public TaltaLorTargetColliders Owner { get; }
        public Collider Collider { get; }
        public float Weight { get; }
        public Vector3 LocalCenter { get; }
        public bool IsValid => Owner != null && Collider != null;
        /// <summary>
        /// The stored local center is mapped through the owner's current transform, so it follows
        /// the owner but not a collider that moves relative to it.
        /// </summary>
        public Vector3 Center => Owner != null ? Owner.transform.TransformPoint(LocalCenter) : default;

        public TaltaLorTargetColliderPart(TaltaLorTargetColliders owner, Collider collider, float weight, Vector3 localCenter)
        {
            Owner = owner;
            Collider = collider;
            Weight = weight;
            LocalCenter = localCenter;
        }
    }

    public abstract class TaltaLorTargetColliders : TaltaLorMonoBehaviour, ITaltaLorTargetColliders
    {
        private readonly List<TaltaLorTargetColliderPart> _runtimeParts = new List<TaltaLorTargetColliderPart>();
        private readonly Dictionary<Collider, TaltaLorTargetColliderPart> _partByCollider = new Dictionary<Collider, TaltaLorTargetColliderPart>();

        public IReadOnlyList<TaltaLorTargetColliderPart> Parts => _runtimeParts;
        public Bounds Bounds => CalculateBounds();

        public Vector3 Center => transform.TransformPoint(LocalCenter);
        public Vector3 LocalCenter { get; private set; }
        public Collider MainCollider { get; private set; }
        public int PartCount => _runtimeParts.Count;

        /// <summary>
        /// This is the only place Rebuild runs, so derived overrides must call base.Awake or the
        /// part list stays empty.
        /// </summary>
        protected virtual void Awake()
        {
            Rebuild();
        }

        protected abstract IReadOnlyList<Collider> CollectColliders();

        private void Rebuild()
        {
            _runtimeParts.Clear();
            _partByCollider.Clear();
            LocalCenter = default;
            MainCollider = null;

            var colliders = CollectColliders();
            if (colliders == null || colliders.Count == 0)
            {
                Debug.LogError($"{name}: Target has no colliders.", this);
                return;
            }

            // First pass: totals the volumes and picks the main collider. Bounds are
            // world-axis-aligned, so a rotated collider's volume is that of its enclosing box.
            float volumeSum = 0f;
            float maxVolume = 0f;

            foreach (var collider in colliders)
            {
                if (collider == null) { continue; }

                var bounds = collider.bounds;
                float volume = bounds.size.x * bounds.size.y * bounds.size.z;
                volumeSum += volume;

                // The comparison is strict, so the first of several equal volumes wins, and
                // zero-volume colliders never become main.
                if (volume > maxVolume)
                {
                    maxVolume = volume;
                    MainCollider = collider;
                }
            }

            if (volumeSum <= 0f)
            {
                Debug.LogError($"{name}: Target has no valid collider volume.", this);
                return;
            }

            Vector3 weightedCenter = Vector3.zero;
            float totalWeight = 0f;

            foreach (var collider in colliders)
            {
                if (collider == null) { continue; }

                var bounds = collider.bounds;
                var size = bounds.size;
                float volume = size.x * size.y * size.z;
                // Example: volumes 6 and 2 give weights 0.75 and 0.25. Zero-volume colliders are
                // still added, with weight 0.
                float weight = volume / volumeSum;

                Vector3 localCenter = transform.InverseTransformPoint(bounds.center);

                var part = new TaltaLorTargetColliderPart(this, collider, weight, localCenter);
                _runtimeParts.Add(part);
                // A collider listed twice is added to the list twice and counted twice in the
                // weights, while the dictionary keeps one entry for it.
                _partByCollider[collider] = part;

                weightedCenter += localCenter * weight;
                totalWeight += weight;
            }

            if (_runtimeParts.Count == 0)
            {
                Debug.LogError($"{name}: Target has no valid colliders.", this);
                return;
            }

            // Each weight is volume / volumeSum, so the weights sum to about 1 and this division
            // mostly just normalises rounding.
            LocalCenter = totalWeight > 0f ? weightedCenter / totalWeight : transform.InverseTransformPoint(MainCollider.bounds.center);
        }

        /// <summary>
        /// Returns default bounds, zero size at the origin, when no part is valid.
        /// </summary>
        private Bounds CalculateBounds()
        {
            var result = default(Bounds);
            bool hasBounds = false;

            foreach (var part in _runtimeParts)
            {
                if (!part.IsValid) { continue; }

                var bounds = part.Collider.bounds;
                if (!hasBounds)
                {
                    result = bounds;
                    hasBounds = true;
                    continue;
                }

                result.Encapsulate(bounds);
            }

            return result;
        }

        public TaltaLorTargetColliderPart GetPart(Collider collider)
        {
            if (collider == null) { return default; }
            // Colliders that are not parts return a default, invalid part.
            return _partByCollider.GetValueOrDefault(collider);
        }

        public bool TryGetPart(Collider collider, out TaltaLorTargetColliderPart colliderPart)
        {
            if (collider != null && _partByCollider.TryGetValue(collider, out colliderPart)) { return true; }
            colliderPart = default;
            return false;
        }

        /// <summary>
        /// Distance is measured to each part's center, not to its collider surface. Returns a
        /// default part when none is valid.
        /// </summary>
        public TaltaLorTargetColliderPart GetClosestPart(Vector3 position)
        {
            var closest = default(TaltaLorTargetColliderPart);
            float closestDistanceSqr = float.PositiveInfinity;

            foreach (var part in _runtimeParts)
            {
                if (!part.IsValid) { continue; }

                float distanceSqr = (part.Center - position).sqrMagnitude;
                if (distanceSqr >= closestDistanceSqr) { continue; }

                closestDistanceSqr = distanceSqr;
                closest = part;
            }

            return closest;
        }

        /// <summary>
        /// Weighted roulette: the random value is reduced by each weight in turn. Example: weights
        /// 0.75 and 0.25 with value 0.8 leave 0.05 after the first part and a negative value after
        /// the second, so the second part is picked. Invalid parts are not skipped. The last part
        /// catches rounding that leaves the value just above zero.
        /// </summary>
        public TaltaLorTargetColliderPart GetRandomPart()
        {
            if (_runtimeParts.Count == 0) { return default; }

            float value = UnityEngine.Random.value;

            foreach (var part in _runtimeParts)
            {
                value -= part.Weight;
                if (value <= 0f) { return part; }
            }

            return _runtimeParts[^1];
        }

        public TaltaLorTargetColliderPart GetHighestWeightPart()
        {
            var result = default(TaltaLorTargetColliderPart);
            float highestWeight = float.NegativeInfinity;

            foreach (var part in _runtimeParts)
            {
                if (!part.IsValid) { continue; }
                // The comparison is strict, so on equal weights the earlier part is kept.
                if (part.Weight <= highestWeight) { continue; }

                highestWeight = part.Weight;
                result = part;
            }

            return result;
        }
    }
}
