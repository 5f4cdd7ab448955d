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
            target.AddExplosionForce(configArgs.force, hitPoint, configArgs.forceRadius, configArgs.forceUpwards,
                configArgs.forceMode);
        }

        public static void ExtAddForce(this Rigidbody target, Vector3 hitPoint, TaltaLorWeaponConfigArgs configArgs)
        {
            // The direction is not normalized, so the push grows with distance: a body 2 units
            // away gets twice the force of one 1 unit away.
            var direction = target.transform.position - hitPoint;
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
                    // A force type not listed here throws instead of being ignored quietly.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
