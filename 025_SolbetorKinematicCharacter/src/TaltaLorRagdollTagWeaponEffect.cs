/*
 * Weapon hit effect that pushes struck bodies carrying the ragdoll tag. It goes through the hit
 * colliders, finds ITaltaLorWeaponForcible on each attached rigidbody and applies force at the hit
 * point when the tag matches. The next effect always runs.
 */
#nullable disable
using Solbetor.Common;
using Solbetor.Common.Module;

namespace Solbetor.Kinematic.Character
{
    [UnityEngine.CreateAssetMenu(
        fileName = "TaltaLorRagdollTagWeaponEffect",
        menuName = "Solbetor/Weapon/Effect/New TaltaLorRagdollTagWeaponEffect")]
    public class TaltaLorRagdollTagWeaponEffect : TaltaLorWeaponEffectBaseSo
    {
        public override void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect)
        {
            nextEffect = true;

            foreach (var hitCollider in args.HitColliders)
            {
                // Colliders without a rigidbody are skipped; a rigidbody hit through two colliders
                // gets the force twice.
                if (!hitCollider.attachedRigidbody)
                    continue;

                if (!hitCollider.attachedRigidbody.TryGetComponent(out ITaltaLorWeaponForcible forcible))
                    continue;

                if (!forcible.HasTag(TaltaLorTags.Inst.RagdollTag())) { continue; }

                forcible.AddForcibleForce(args.HitPoint, args);
            }
        }
    }
}
