/*
 * Keeps the camera turning with a moving body under the character. On each late tick, when the
 * camera opts in and the motor has an attached rigidbody carrying a YuKiMover, the mover's
 * interpolated rotation delta is applied to the camera's planar direction. The result is then
 * flattened against the character's up.
 */
using Solbetor.Kinematic.Engine;
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiPlayerPhysicsMover
    {
        private readonly YuKiCamera _camera;
        private readonly YuKiCharacter _character;
        
        
        private YuKiMover _cachedMover;
        private Rigidbody _cachedAttachedRb;

        
        public YuKiPlayerPhysicsMover(YuKiCamera camera, YuKiCharacter character)
        {
            _camera = camera;
            _character = character;
        }

        public void LateTick(float deltaTime)
        {
            var rb = _character.Motor.AttachedRigidbody;

            if (!_camera.RotateWithPhysicsMover || !rb)
                return;

            // GetComponent reruns only when the attached body changes; a body without YuKiMover
            // caches null and is skipped.
            if (_cachedAttachedRb != rb)
            {
                _cachedAttachedRb = rb;
                _cachedMover = rb.GetComponent<YuKiMover>();
            }

            
            if (_cachedMover)
            {
                _camera.PlanarDirection = _cachedMover.RotationDeltaFromInterpolation * _camera.PlanarDirection;
                // Re-projecting keeps the rotated direction perpendicular to up and of unit
                // length.
                _camera.PlanarDirection = Vector3.ProjectOnPlane(_camera.PlanarDirection,_character.Motor.CharacterUp).normalized;
            }
        }
    }
}
