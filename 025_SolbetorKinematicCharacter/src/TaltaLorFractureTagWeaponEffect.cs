/*
 * Weapon hit effect that pushes struck bodies tagged destructible. For each hit collider it looks
 * up ITaltaLorWeaponForcible on the attached rigidbody and, if the tag matches, applies force at
 * the hit point. The next effect always runs.
 */
#nullable disable
using Solbetor.Common;
using Solbetor.Common.Module;

namespace Solbetor.Kinematic.Character
{
    [UnityEngine.CreateAssetMenu(
        fileName = "TaltaLorFractureTagWeaponEffect",
        menuName = "Solbetor/Weapon/Effect/New TaltaLorFractureTagWeaponEffect")]
    public class TaltaLorFractureTagWeaponEffect : TaltaLorWeaponEffectBaseSo
    {
        public override void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect)
        {
            nextEffect = true;

            foreach (var hitCollider in args.HitColliders)
            {
                // When several hit colliders share one rigidbody, each of them applies the force
                // again.
                if (!hitCollider.attachedRigidbody)
                    continue;

                if (!hitCollider.attachedRigidbody.TryGetComponent(out ITaltaLorWeaponForcible forcible))
                    continue;

                if (!forcible.HasTag(TaltaLorTags.Inst.DestructibleTag())) { continue; }

                forcible.AddForcibleForce(args.HitPoint, args);
            }
        }
    }
}
