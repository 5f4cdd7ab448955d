/*
 * Extension methods that push a Rigidbody away from a hit point using a weapon config. The
 * config's forceType chooses between a flat push and Unity's explosion force.
 */
using System;
using UnityEngine;
using Solbetor.Core.Module;

namespace Solbetor.Common.Module
{
    public static class TaltaLorForcibleExtensions
    {
        public static void ExtAddExplosionForce(this Rigidbody target, Vector3 hitPoint,
            TaltaLorWeaponConfigArgs configArgs)
        {
            // Unity's explosion force weakens with distance from hitPoint out to forceRadius, and
            // forceUpwards is passed as its upwards modifier.
            target.AddExplosionForce(configArgs.force, hitPoint, configArgs.forceRadius, configArgs.forceUpwards,
                configArgs.forceMode);
        }

        public static void ExtAddForce(this Rigidbody target, Vector3 hitPoint, TaltaLorWeaponConfigArgs configArgs)
        {
            // The direction is normalized, so the push has the same magnitude at any distance.
            var direction = (target.transform.position - hitPoint).normalized;
            // If the body sits exactly on hitPoint, the normalized direction is zero and no push
            // is applied.
            target.AddForce(direction * configArgs.force, configArgs.forceMode);
        }

        public static void ExtAddForcible(this Rigidbody target, Vector3 hitPoint, TaltaLorWeaponConfigArgs configArgs)
        {
            switch (configArgs.forceType)
            {
                case TaltaLorForceType.Default:
                    target.ExtAddForce(hitPoint, configArgs);
                    break;
                case TaltaLorForceType.ExplosionForce:
                    target.ExtAddExplosionForce(hitPoint, configArgs);
                    break;
                default:
                    // Any forceType other than the two handled values throws, so a new enum member
                    // needs its own case here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
