/*
 * Adds ragdoll signalling to the root collider through three events and public methods that raise
 * them. Other code can report ragdoll state or a hit without a reference to the ragdoll. Raising
 * an event with no subscribers does nothing.
 */
using System;
using UnityEngine;
using Solbetor.Common.Module;

namespace Solbetor.Common
{
    public sealed class TaltaLorRootRagdoll : TaltaLorRootCollider
    {
        /// <summary>
        /// Ragdoll이 빌드가 성공했는 지를 명시합니다.
        /// </summary>
        public bool RagdollBuildSuccess { get; set; }

        public event Action<Vector3, TaltaLorWeaponConfigArgs> OnForceRequested;
        public event Action OnRagdollDisabled;
        public event Action OnRagdollEnabled;

        public void RagdollDisabled() => OnRagdollDisabled?.Invoke();
        public void RagdollEnabled() => OnRagdollEnabled?.Invoke();
        public void RagdollForceRequested(Vector3 hitPoint, TaltaLorWeaponConfigArgs weaponConfigArgs) => OnForceRequested?.Invoke(hitPoint, weaponConfigArgs);
    }
}
