/*
 * Exposes a single inspector-assigned value of type T as the proxy's Current.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorComponentProxySingle<T> : TaltaLorComponentProxy<T>
    {
        [SerializeField] T _current;

        public override T Current => _current;
    }
}
