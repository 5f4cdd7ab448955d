using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Manages cached spawn points discovered on child transforms.
    /// </summary>
    public sealed class TaltaLorSpawnPoints : TaltaLorSingleton<TaltaLorSpawnPoints>
    {
        private readonly List<Transform> _spawnPoints = new List<Transform>();
        private bool _spawnPointsCached;

        /// <summary>
        /// Gets all cached spawn points.
        /// </summary>
        public IReadOnlyList<Transform> SpawnPoints
        {
            get
            {
                // The lazy fill lets callers such as gizmo drawing read points before AwakeOnce
                // has cached them.
                if (!_spawnPointsCached)
                {
                    CacheSpawnPoints();
                }

                // After the first fill the list is not rebuilt, so children added or removed later
                // are missed until CacheSpawnPoints runs again.
                return _spawnPoints;
            }
        }
        
        /// <summary>
        /// Gets a spawn point by index.
        /// </summary>
        /// <param name="index">Zero-based spawn point index.</param>
        /// <returns>Spawn point transform.</returns>
        public Transform GetSpawnPoint(int index)
        {
            IReadOnlyList<Transform> spawnPoints = SpawnPoints;
            // An out-of-range index logs an error and returns null instead of throwing, so callers
            // must check for null.
            if (index < 0 || index >= spawnPoints.Count)
            {
                Debug.LogError(
                    $"Spawn point index {index} is out of range. " +
                    $"Available spawn points: {spawnPoints.Count}.",
                    this);

                return null;
            }

            return spawnPoints[index];
        }

        /// <summary>
        /// Caches spawn points during the first initialization pass.
        /// </summary>
        protected override void AwakeOnce()
        {
            base.AwakeOnce();
            CacheSpawnPoints();
        }

        /// <summary>
        /// Collects all direct child transforms that contain <see cref="TaltaLorSpawnPoint"/>.
        /// </summary>
        private void CacheSpawnPoints()
        {
            _spawnPoints.Clear();

            // Only direct children are scanned, in sibling order, so GetSpawnPoint(i) returns the
            // i-th marked child.
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                if (!child.TryGetComponent<TaltaLorSpawnPoint>(out _))
                {
                    continue;
                }

                _spawnPoints.Add(child);
            }

            _spawnPointsCached = true;
        }
        
        /// <summary>
        /// Removes every direct child spawn point and clears the cached spawn point list.
        /// </summary>
        private void ClearPoints()
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform child = transform.GetChild(i);

                if (!child.TryGetComponent<TaltaLorSpawnPoint>(out _))
                {
                    continue;
                }

                Destroy(child.gameObject);
            }

            _spawnPoints.Clear();
        }

        /// <summary>
        /// Calculates how many points can fit on a ring using the desired minimum distance.
        /// </summary>
        /// <param name="radius">Ring radius.</param>
        /// <param name="minDistance">Desired minimum distance between neighboring points.</param>
        /// <returns>Maximum number of points that can fit inside the minimum distance constraint.</returns>
        private int GetPointsOnRing(float radius, float minDistance)
        {
            // A ring with no radius puts every point at the centre, so it counts as one point.
            if (radius <= 0f)
            {
                return 1;
            }

            // Neighbours separated by angle θ are a chord 2r·sin(θ/2) apart, so θ = 2·asin(d /
            // 2r). With r = 2 and d = 2, asin(0.5) = π/6, the step is π/3 and 6 points fit.
            float normalizedDistance = minDistance / (2f * radius);
            // The clamp keeps Asin defined. A minDistance at or above the diameter gives a step of
            // π, which yields 2 points.
            normalizedDistance = Mathf.Clamp(normalizedDistance, -1f, 1f);

            float angularStep = 2f * Mathf.Asin(normalizedDistance);

            return Mathf.Max(1, Mathf.FloorToInt(2f * Mathf.PI / angularStep));
        }
        
        private void CreatePoint(int index, Vector3 position)
        {
            GameObject pointObject = new GameObject($"{nameof(TaltaLorSpawnPoint)}_{index}");
            pointObject.transform.SetParent(transform);
            pointObject.transform.position = position;

            pointObject.AddComponent<TaltaLorSpawnPoint>();
        }
        
        /// <summary>
        /// Draws debug gizmos for all currently cached spawn points.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, 0.15f);

            // Null entries are skipped because cached children may have been destroyed after the
            // cache was filled.
            for (int i = 0; i < SpawnPoints.Count; i++)
            {
                Transform point = SpawnPoints[i];

                if (point == null)
                {
                    continue;
                }

                Gizmos.DrawSphere(point.position, 0.1f);
                Gizmos.DrawLine(transform.position, point.position);

                DrawDirectionArrow(point.position, point.rotation);
            }
        }

        private void DrawDirectionArrow(Vector3 position, Quaternion rotation)
        {
        }
    }
}
