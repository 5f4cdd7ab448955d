using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// Casts a ray forward from this transform, starting at rayOffset in its local space.
    /// </summary>
    public class TaltaLorRayCaster : TaltaLorMonoBehaviour
    {
        public Vector3 rayOffset;
        [SerializeField] private float _maxDistance = 100f;
        [SerializeField] private LayerMask _layerMask = Physics.DefaultRaycastLayers;

        public bool RayCast(out RaycastHit hit)
            => Physics.Raycast(transform.TransformPoint(rayOffset), transform.forward, out hit, _maxDistance, _layerMask, QueryTriggerInteraction.Ignore);
    }
}
