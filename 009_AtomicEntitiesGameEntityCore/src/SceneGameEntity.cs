/*
 * Scene entity component that also carries the IGameEntity marker.
 */
using UnityEngine;
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public class SceneGameEntity : MonoEntity, IGameEntity
    {
        /// <summary>
        /// Installs only if the entity is not yet installed and the given parent is non-null and
        /// inactive in the hierarchy.
        /// </summary>
        public void TryInstallIfParentNotActiveInHierarchy(Transform parent)
        {
            if (Installed)  
                return;

            if (parent == null)
                return;
            if (parent.gameObject.activeInHierarchy)
                return;

            Install();
        }
    }
}
