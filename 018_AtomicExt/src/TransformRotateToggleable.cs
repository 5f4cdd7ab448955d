/*
 * Snaps a chosen transform's local rotation to one of two Euler angle sets picked by the toggle
 * state, with no animation.
 */
using UnityEngine;
using Atomic.Elements;

namespace Atomic.Ext
{
    public class TransformRotateToggleable : Toggleable
    {
        [SerializeField]
        protected Transform _toggleTransform;
        [SerializeField]
        protected Vector3 _trueRotation;
        [SerializeField]
        protected Vector3 _falseRotation;

        protected override void OnToggle(bool value)
        {
            _toggleTransform.localEulerAngles = value ? _trueRotation : _falseRotation;
        }
    }
}
