/*
 * Moves this object around a circle centred on another transform by tweening an angle from its
 * start value through 360 degrees, linearly and in an endless loop. On each tween update it
 * rebuilds the position in a plane tilted to the orbit normal and can turn the object to face
 * along its path. Enabling starts a new orbit and disabling kills the tween.
 */
using Solbetor.Core;
using DG.Tweening;
using UnityEngine;

namespace Solbetor.GamePlay
{
    public sealed class YuGpRotateOrbit : TaltaLorMonoBehaviour
    {
        [SerializeField] private Transform _center;
        [SerializeField] private float _radius = 5f;
        [SerializeField] private float _speed = 2f;
        [SerializeField] private float _startAngle;

        [Header("Orbit")]
        [SerializeField] private Vector3 _orbitSurface = Vector3.up;

        [Header("Look")]
        [SerializeField] private bool _lookForward = true;
        [SerializeField] private bool _invertLook;

        private Tween _tween;

        private void OnEnable()
        {
            StartOrbit();
        }

        private void OnDisable()
        {
            // Re-enabling starts again from _startAngle, not from where the object stopped.
            _tween?.Kill();
        }

        private void StartOrbit()
        {
            if (_center == null)
            {
                return;
            }

            float angle = _startAngle;
            // One lap is the circumference divided by speed, so radius 5 and speed 2 take about
            // 15.7 seconds; the 0.01 floor keeps a zero or negative speed from breaking the
            // division.
            float duration = 2 * Mathf.PI * _radius / Mathf.Max(0.01f, _speed);

            Vector3 normal = _orbitSurface.normalized;
            // Turns the local up axis onto the normal, so the circle drawn in local XZ lies in the
            // plane perpendicular to it.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, normal);
            // The height above the centre, along the plane normal, is taken once at the start.
            float height = Vector3.Dot(transform.position - _center.position, normal);

            _tween = DOTween.To(() => angle, x => angle = x, angle + 360f, duration)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Restart)
                .OnUpdate(() =>
                {
                    float rad = angle * Mathf.Deg2Rad;

                    Vector3 localPos = new(Mathf.Sin(rad) * _radius, height, Mathf.Cos(rad) * _radius);
                    transform.position = _center.position + rotation * localPos;

                    if (_lookForward)
                    {
                        // Normal crossed with the outward direction points along rising angle: for
                        // a normal of up and angle 0 it gives +X.
                        Vector3 tangent = Vector3.Cross(normal, (transform.position - _center.position).normalized);
                        transform.forward = _invertLook ? -tangent : tangent;
                    }
                });
        }
    }
}
