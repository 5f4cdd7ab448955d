/*
 * Animates between the two toggle rotations over a set duration instead of snapping. Each toggle
 * stops any running tween and starts a coroutine that interpolates from the transform's current
 * local rotation to the target, then sets the target exactly. At most one tween runs at a time,
 * tracked by _rotationCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class TransformRotateTweenToggleable : TransformRotateToggleable
    {
        [SerializeField, Min(0f)] private float _duration = .5f;

        private Coroutine _rotationCoroutine;

        protected override void OnToggle(bool value)
        {
            // Stopping first means a toggle mid-tween turns from wherever the transform is now,
            // not from the old end point.
            if (_rotationCoroutine != null)
                StopCoroutine(_rotationCoroutine);

            _rotationCoroutine = StartCoroutine(RotateRoutine(value));
        }

        private IEnumerator RotateRoutine(bool value)
        {
            Quaternion startRotation = _toggleTransform.localRotation;
            Quaternion targetRotation = Quaternion.Euler(value ? _trueRotation : _falseRotation);

            float elapsedTime = 0f;

            // With a zero duration the loop never runs and the rotation is set at once, with no
            // division by zero.
            while (elapsedTime < _duration)
            {
                elapsedTime += Time.deltaTime;
                // E.g. duration 0.5 at 60 fps: t grows about 0.033 per frame, reaching 1 after
                // about 30 frames; the clamp keeps t from passing 1.
                float t = Mathf.Clamp01(elapsedTime / _duration);

                // Interpolate smoothly between the two rotations
                _toggleTransform.localRotation = Quaternion.Lerp(startRotation, targetRotation, t);

                yield return null; // Wait one frame
            }

            // Ensure final value is exactly target rotation
            _toggleTransform.localRotation = targetRotation;

            // Clearing the handle tells the next toggle there is nothing to stop.
            _rotationCoroutine = null;
        }

        private void OnDestroy()
        {
            if (_rotationCoroutine != null)
            {
                StopCoroutine(_rotationCoroutine);
                _rotationCoroutine = null;
            }
        }
    }
}
