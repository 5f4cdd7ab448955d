using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// Marks a character's root collider: the one set in the inspector, else the collider on this
    /// object.
    /// </summary>
    public class TaltaLorRootCollider : TaltaLorMonoBehaviour
    {
        [SerializeField] private Collider _rootCollider;

        public Collider RootCollider => _rootCollider ? _rootCollider : _rootCollider = GetComponent<Collider>();
    }
}
