/*
 * In Awake, copies the source capsule's direction, center, radius and height onto every target
 * once. Later changes to the source are not copied, and nothing happens when no source is set.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorCapsuleColliderSync : TaltaLorMonoBehaviour
    {
        [SerializeField] private CapsuleCollider _source;
        [SerializeField] private CapsuleCollider[] _targets;

        private void Awake()               
        {
            if (_source == null) return;

            foreach (var target in _targets)
            {
                target.direction = _source.direction;
                target.center = _source.center;
                target.radius = _source.radius;
                target.height = _source.height;
            }
        }
    }
}
