using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Drives the Animator from the human motor: grounded and the walk/run/sprint blend. Its phases
    /// are run by the entity installer only; between Enable and Disable it writes the parameters
    /// each frame.
    /// </summary>
    public class YuKiHumanAnimatorBehaviour : YuKiHumanAnimator
    {
        private static readonly int IsGroundedHash = Animator.StringToHash("IsGrounded");
        private static readonly int VelocityBlendHash = Animator.StringToHash("VelocityBlend");

        [SerializeField] private YuKiHumanMotorBehaviour _humanMotorBehaviour;

        private bool _enabled;

        public YuKiHumanMotorBehaviour HumanMotorBehaviour => _humanMotorBehaviour;

        public void Install()
        {
        }

        public void Init()
        {
        }

        public void Enable() => _enabled = true;

        public void Disable() => _enabled = false;

        public void Dispose()
        {
        }

        private void Update()
        {
            if (!_enabled || !Animator)
            {
                return;
            }

            var motor = _humanMotorBehaviour.Motor;
            var speed = Vector3.ProjectOnPlane(motor.BaseVelocity, motor.CharacterUp).magnitude;
            Animator.SetBool(IsGroundedHash, motor.GroundingStatus.IsStableOnGround);
            Animator.SetFloat(VelocityBlendHash, TaltaLorCharacterHelper.CalculateBlend1d(speed,
                _humanMotorBehaviour.WalkSpeed, _humanMotorBehaviour.RunSpeed, _humanMotorBehaviour.SprintSpeed));
        }
    }
}
