/*
 * Weapon hit effect for raycast hits from a weapon whose force type is Explosion. It creates a
 * temporary object at the hit point, gives its TaltaLorForcibleExplosionHit the hit point and the
 * event data, and runs the explosion at once. The next effect always runs.
 */
#nullable disable
using Solbetor.Common.Module;

namespace Solbetor.Kinematic.Character
{
    [UnityEngine.CreateAssetMenu(
        fileName = "TaltaLorExplosionWeaponEffect",
        menuName = "Solbetor/Weapon/Effect/New TaltaLorExplosionWeaponEffect")]
    public class TaltaLorExplosionWeaponEffect : TaltaLorWeaponEffectBaseSo
    {
        /// <summary>
        /// Ordering value among effects; the visual effect returns 10000.
        /// </summary>
        protected override int GetOrder() => 9000;

        public override void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect)
        {
            nextEffect = true;

            if (!args.IsRayCast()) { return; }

            if (args.WeaponConfigArgs.forceType == Core.Module.TaltaLorForceType.Explosion)
                ForcibleExplosion(args);
        }

        private static void ForcibleExplosion(TaltaLorWeaponEventArgs args)
        {
            UnityEngine.GameObject g= new UnityEngine.GameObject();
            g.name = nameof(TaltaLorExplosionWeaponEffect);
            g.transform.position = args.HitPoint;
            var explosion = g.AddComponent<TaltaLorForcibleExplosionHit>();
            explosion.HitPoint = args.HitPoint;
            explosion.WeaponEventArgs = args;
            explosion.ExecuteExplosion();
            
            // The holder object is removed five seconds later.
            UnityEngine.Object.Destroy(g,5);
        }
    }
}
