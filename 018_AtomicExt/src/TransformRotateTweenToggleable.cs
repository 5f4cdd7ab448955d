/*
 * Swaps the instant rotation for a coroutine that interpolates the transform toward the chosen
 * angles over a set duration. Each toggle stops any running rotation and starts a new one from the
 * current rotation, so flipping mid-turn turns back smoothly instead of jumping.
 */
using UnityEngine;
using Solbetor.Core;
using AudioEngine.Composite;
using Atomic.Elements;
using System.Collections.Generic;
using System.Collections;

namespace Atomic.Ext
{
    public sealed class TransformRotateTweenToggleable : TransformRotateToggleable
    {
        [SerializeField][Min(0)]
        private float _duration = 0.5f;

        private Coroutine _rotationCoroutine;

        protected override void OnToggle(bool value) 
        {
            if (_rotationCoroutine != null)
            {
                base.StopCoroutine(_rotationCoroutine);
            }

            _rotationCoroutine = base.StartCoroutine(RotateRoutine(value));
        }

        
        
        private IEnumerator RotateRoutine(bool value)
        {
            var startRotation = _toggleTransform.localRotation;
            var targetRotation = Quaternion.Euler(value ? _trueRotation : _falseRotation);

            var elapsedTime = 0f;
            while (elapsedTime < _duration)
            {
                elapsedTime += Time.deltaTime;
                // With duration 0.5 and 0.1 s frames, t goes 0.2, 0.4 … 1.0; Clamp01 keeps an
                // overshooting last frame from passing the target.
                var t = Mathf.Clamp01(elapsedTime / _duration);
                _toggleTransform.localRotation = Quaternion.Lerp(startRotation, targetRotation, t);
                yield return null;
            }

            // Sets the exact target even when duration is 0 and the loop never runs.
            _toggleTransform.localRotation = targetRotation;
            _rotationCoroutine = null;
        }

        private void OnDestroy()
        {
            if (_rotationCoroutine != null)
            {
                base.StopCoroutine(_rotationCoroutine);
                _rotationCoroutine = null;
            }
        }
    }
}
