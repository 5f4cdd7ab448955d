/*
 * TryInstall runs an entity's lifetime Install and returns true only when entity and parent are
 * non-null, the parent is inactive in the hierarchy and the entity implements
 * ITaltaLorLifetimeInstallCycle.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game
{
    public static class GameEntityExtensions
    {
        public static bool TryInstall(this IGameEntity entity, Transform parent)
        {
            if (entity == null) return false;

            if (parent == null) return false;

            if (parent.gameObject.activeInHierarchy) return false;

            if (entity is not ITaltaLorLifetimeInstallCycle lifetimeInstall) return false;

            lifetimeInstall.Install();
            return true;
        }
    }
}
