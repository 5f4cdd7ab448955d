/*
 * Lays out a row of start points along this object's right axis, centered on its position and
 * spaced by a minimum distance. Point objects are created on demand as children and reused: asking
 * for fewer deactivates the surplus rather than destroying it. GeneratePoints creates missing
 * points, then positions them, then rebuilds the public list of active points, and Awake runs it
 * with the serialized count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorStartPoints : TaltaLorMonoBehaviour
    {
        [SerializeField] private float _minPointDistance = 1f;

        [SerializeField] private int _pointCount = 3;

        public List<Transform> StartPoints { get; } = new List<Transform>();

        private readonly List<Transform> _allPoints = new List<Transform>();
        
        private void Awake()
        {
            GeneratePoints(_pointCount);
        }
        
        public void GeneratePoints(int pointCount)
        {
            // Negative counts clamp to zero, which deactivates every existing point and leaves
            // StartPoints empty.
            _pointCount = Mathf.Max(0, pointCount);
            
            EnsurePoints(_pointCount);
            UpdatePoints(_pointCount);
            CacheSpawnPoints();
        }

        private void EnsurePoints(int count)
        {
            for (int i = _allPoints.Count; i < count; i++)
            {
                Transform point = CreatePoint(i);
                _allPoints.Add(point);
            }
        }

        private void UpdatePoints(int count)
        {
            // Spacing never drops below 0.01, so a zero or negative setting still separates the
            // points.
            float spacing = Mathf.Max(0.01f, _minPointDistance);

            // Centers the row: for count 3 the offset is 1, so sides are -1, 0 and +1 times
            // spacing; for count 2 they are -0.5 and +0.5.
            float offset = (count - 1) * 0.5f;

            for (int i = 0; i < _allPoints.Count; i++)
            {
                Transform point = _allPoints[i];
                bool active = i < count;

                point.gameObject.SetActive(active);

                if (!active)
                {
                    continue;
                }

                float side = (i - offset) * spacing;
                
                point.position = transform.position + transform.right * side;
                point.rotation = transform.rotation;
            }
        }

        private void CacheSpawnPoints()
        {
            StartPoints.Clear();

            int activeCount = Mathf.Min(_pointCount, _allPoints.Count);

            for (int i = 0; i < activeCount; i++)
            {
                Transform point = _allPoints[i];

                if (point.gameObject.activeSelf)
                {
                    StartPoints.Add(point);
                }
            }
        }

        private Transform CreatePoint(int index)
        {
            GameObject pointObject = new GameObject($"{nameof(TaltaLorStartPoint)}_{index}");
            pointObject.transform.SetParent(transform);

            pointObject.AddComponent<TaltaLorStartPoint>();

            return pointObject.transform;
        }

        private void OnDrawGizmos()
        {
        }
    }
}
