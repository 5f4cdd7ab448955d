using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// The colliders inside the capsule from capsuleStart to capsuleEnd, and where they were hit.
    /// </summary>
    public class TaltaLorOverlapCapsule : TaltaLorMonoBehaviour
    {
        public Transform capsuleStart;
        public Transform capsuleEnd;
        public float radius = 0.15f;
        [SerializeField] private LayerMask _layerMask = Physics.AllLayers;

        private readonly Collider[] _buffer = new Collider[32];
        private readonly List<Collider> _hits = new List<Collider>();

        /// <summary>
        /// The capsule's middle.
        /// </summary>
        public Vector3 HitPoint => (capsuleStart.position + capsuleEnd.position) * 0.5f;

        public IReadOnlyCollection<Collider> PerformHit()
        {
            var count = Physics.OverlapCapsuleNonAlloc(capsuleStart.position, capsuleEnd.position, radius, _buffer, _layerMask, QueryTriggerInteraction.Ignore);
            _hits.Clear();
            for (var i = 0; i < count; i++)
            {
                _hits.Add(_buffer[i]);
            }
            return _hits;
        }

        /// <summary>
        /// The point of the first collider of the last hit nearest the capsule's middle; false when
        /// the last hit found none.
        /// </summary>
        public bool TryGetHitPointCapsule(out Vector3 point)
        {
            point = HitPoint;
            if (_hits.Count == 0)
            {
                return false;
            }
            point = _hits[0].ClosestPoint(point);
            return true;
        }
    }
}
