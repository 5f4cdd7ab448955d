// Replacement for Atomic.Entities: base of the installer components a scene entity lists.
using UnityEngine;

namespace Atomic.Entities
{
    public abstract class MonoEntityInstaller<E> : MonoBehaviour, IEntityInstaller<E> where E : IEntity
    {
        public abstract void Install(E entity);

        /// <summary>Editor-only: Unity calls it when a value changes in the inspector.</summary>
        protected virtual void OnValidate()
        {
        }
    }
}
