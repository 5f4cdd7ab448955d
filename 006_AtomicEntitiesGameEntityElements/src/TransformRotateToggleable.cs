/*
 * Sets a chosen transform's local Euler angles to one of two inspector rotations, depending on the
 * toggle. The tweening subclass reuses the transform and both rotations.
 */
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public class TransformRotateToggleable : Toggleable
    {
        [SerializeField] protected Transform _toggleTransform;
        [SerializeField] protected Vector3 _trueRotation;
        [SerializeField] protected Vector3 _falseRotation;

        protected override void OnToggle(bool value)
        {
            _toggleTransform.localEulerAngles = value ? _trueRotation : _falseRotation;
        }
    }
}
