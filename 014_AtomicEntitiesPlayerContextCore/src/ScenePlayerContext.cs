/*
 * Scene-placed player context entity with a helper that installs it early.
 */
using Atomic.Entities;
using UnityEngine;


namespace AtomicEntities.PlayerContext.Core
{
    public class ScenePlayerContext : MonoEntity, IPlayerContext
    {
        /// <summary>
        /// Installs only if the context is not installed yet and the given parent exists but is
        /// inactive in the hierarchy.
        /// </summary>
        public void TryInstallIfParentNotActiveInHierarchy(Transform parent)
        {
            if (Installed)
            {
                return;
            }

            if (parent == null)
            {
                return;
            }

            if (parent.gameObject.activeInHierarchy)
            {
                return;
            }
            Install();
        }
    }
}
