/*
 * Taggable object that takes a force from a weapon hit at a given point.
 */
using UnityEngine;

namespace Solbetor.Common.Module
{
    public interface ITaltaLorWeaponForcible : ITaltaLorTaggable
    {
        public void AddForcibleForce(Vector3 hitPoint,TaltaLorWeaponEventArgs weaponEventArgs);
    }
}
