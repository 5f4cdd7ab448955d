/*
 * Serializable bundle of a weapon's physics push (type, force, radius, upward modifier, force
 * mode) and its damage, with a field-by-field copy and a readable dump for logs.
 */
using System;
using UnityEngine;
using Solbetor.Core.Module;

namespace Solbetor.Common.Module
{
    [Serializable]
    public class TaltaLorWeaponConfigArgs
    {
        [Header("Physics")]
        public TaltaLorForceType forceType;

        public float force;
        public float forceRadius;
        public float forceUpwards;
        public ForceMode forceMode;

        [Header("Game Play")]
        public int damage;

        /// <summary>
        /// Copies all six fields, so the copy can be changed without touching the source.
        /// </summary>
        public void CopyFrom(TaltaLorWeaponConfigArgs other)
        {
            forceType = other.forceType;
            forceMode = other.forceMode;
            force = other.force;
            forceRadius = other.forceRadius;
            forceUpwards = other.forceUpwards;
            damage = other.damage;
        }

        public override string ToString()
        {
            return
                $"{GetType()} -> damage: {damage}, forceType: {forceType.ToString()}, force: {force}, forceRadius: {forceRadius}, forceUpwards: {forceUpwards}, forceMode: {forceMode.ToString()}";
        }
    }
}
