/*
 * Weapon hit effect for raycast hits. It places a decal on the struck surface and spawns an effect
 * prefab at the hit point. The default force type uses the plain pair of prefabs and any other
 * type uses the explosion pair. The next effect always runs.
 */
#nullable disable
using Solbetor.Common.Module;

namespace Solbetor.Kinematic.Character
{
    [UnityEngine.CreateAssetMenu(
        fileName = "TaltaLorVisualWeaponEffect",
        menuName = "Solbetor/Weapon/Effect/New TaltaLorVisualWeaponEffect")]
    public class TaltaLorVisualWeaponEffect : TaltaLorWeaponEffectBaseSo
    {
        /// <summary>
        /// Any prefab may be left empty; both spawn helpers then return null and spawn nothing.
        /// </summary>
        [UnityEngine.SerializeField] private UnityEngine.Transform _decalPrefab;
        [UnityEngine.SerializeField] private UnityEngine.Transform _explosionDecalPrefab;
        [UnityEngine.SerializeField] private UnityEngine.Transform _vfxPrefab;
        [UnityEngine.SerializeField] private UnityEngine.Transform _vfxExplosionPrefab;
        /// <summary>
        /// Ordering value among effects; the explosion effect returns 9000.
        /// </summary>
        protected override int GetOrder() => 10000;

        public override void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect)
        {
            nextEffect = true;

            if (!args.IsRayCast()) { return; }

            if (args.WeaponConfigArgs.forceType == Core.Module.TaltaLorForceType.Default)
            {
                SpawnDecalAsLookNormal(_decalPrefab, args.HitInfo);
                SpawnTransform(_vfxPrefab, args.HitInfo, true);
            }
            else
            {
                SpawnDecalAsLookNormal(_explosionDecalPrefab, args.HitInfo);
                SpawnTransform(_vfxExplosionPrefab, args.HitInfo, true);

            }
        }

        private static UnityEngine.Transform SpawnTransform(UnityEngine.Transform prefab, in UnityEngine.RaycastHit hit,
            bool worldPositionStays,
            float lifeTime = 5)
        {
            if (prefab == null) { return null; }

            // OnHit passes true, so the instance stays unparented; false would parent it to the
            // struck object.
            var parent = worldPositionStays ? null : hit.transform;

            var instance = UnityEngine.Object.Instantiate(prefab, parent, worldPositionStays);

            instance.gameObject.name = prefab.name;

            instance.position = hit.point;

            instance.rotation = UnityEngine.Quaternion.identity;

            // A lifetime of zero or less keeps the instance alive; the default is five seconds.
            if (lifeTime > 0f)
                UnityEngine.Object.Destroy(instance.gameObject, lifeTime);

            return instance;
        }

        private static UnityEngine.Transform SpawnDecalAsLookNormal(UnityEngine.Transform prefab, in UnityEngine.RaycastHit hit,
            float normalOffset = 0.01f,
            float lifeTime = 5)
        {
            if (prefab == null) { return null; }

            // Parented to the struck object, so the decal moves with it.
            var instance = UnityEngine.Object.Instantiate(prefab, hit.transform);

            instance.gameObject.name = prefab.name;

            // Lifted off the surface along the normal: a hit at (0,1,0) with an up normal and the
            // default 0.01 offset lands at (0,1.01,0).
            instance.position = hit.point + hit.normal * normalOffset;

            // Looks along the inverted normal, so the decal faces into the surface.
            instance.rotation = UnityEngine.Quaternion.LookRotation(-hit.normal);

            if (lifeTime > 0f)
                UnityEngine.Object.Destroy(instance.gameObject, lifeTime);

            return instance;
        }
    }
}
