using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Turns the camera's planar direction with the moving platform the character stands on, when
    /// the camera asks for it.
    /// </summary>
    public class YuKimCameraMoverBehaviour
    {
        private readonly IYuKimCamera _camera;
        private readonly IYuKimCharacter _character;

        public YuKimCameraMoverBehaviour(IYuKimCamera camera, IYuKimCharacter character)
        {
            _camera = camera;
            _character = character;
        }

        public void LateTick(float deltaTime)
        {
            var motor = _character.Motor;
            if (!_camera.RotateWithPhysicsMover || !motor.AttachedRigidbody
                || !motor.AttachedRigidbody.TryGetComponent<YuKiMover>(out var mover))
            {
                return;
            }

            var turned = mover.RotationDeltaFromInterpolation * _camera.PlanarDirection;
            _camera.PlanarDirection = Vector3.ProjectOnPlane(turned, motor.CharacterUp).normalized;
        }
    }
}
