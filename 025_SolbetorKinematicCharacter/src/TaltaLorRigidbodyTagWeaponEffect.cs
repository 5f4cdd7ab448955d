/*
 * Weapon hit effect for bodies carrying the rigidbody tag. For each hit collider with an attached
 * rigidbody that holds an ITaltaLorWeaponForcible, it applies force at the hit point if the tag
 * matches. The next effect always runs.
 */
#nullable disable
using Solbetor.Common;
using Solbetor.Common.Module;

namespace Solbetor.Kinematic.Character
{
    [UnityEngine.CreateAssetMenu(
        fileName = "TaltaLorRigidbodyTagWeaponEffect",
        menuName = "Solbetor/Weapon/Effect/New TaltaLorRigidbodyTagWeaponEffect")]
    public class TaltaLorRigidbodyTagWeaponEffect : TaltaLorWeaponEffectBaseSo
    {
        public override void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect)
        {
            nextEffect = true;

            foreach (var hitCollider in args.HitColliders)
            {
                // Colliders without a rigidbody are skipped; colliders sharing one rigidbody each
                // apply the force.
                if (!hitCollider.attachedRigidbody)
                    continue;

                if (!hitCollider.attachedRigidbody.TryGetComponent(out ITaltaLorWeaponForcible forcible))
                    continue;

                if (!forcible.HasTag(TaltaLorTags.Inst.RigidbodyTag())) { continue; }

                forcible.AddForcibleForce(args.HitPoint, args);
            }
        }
    }
}
