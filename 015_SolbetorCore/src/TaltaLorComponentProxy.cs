/*
 * Base for behaviours that expose one component of type T through Current.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorComponentProxy<T> : TaltaLorMonoBehaviour
    {
        public abstract T Current { get; }
    }
}
