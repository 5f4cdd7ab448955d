/*
 * MonoBehaviour front for a motor-driven character. Awake builds the serialized YuKimModule around
 * the required YuKiMotor and registers it as a child, and the properties pass motor, gravity and
 * camera-tracking access through to that module. The IYuKimInputs helpers turn a reference
 * direction and 2D stick input into world-space move and facing directions on the plane
 * perpendicular to CharacterUp. SetMotorInput hands each frame's inputs to the module's input
 * component.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Delegates Body stuff to this components
    /// </summary>
    [RequireComponent(typeof(YuKiMotor))]
    public class YuKimCharacter : YuKimMonoCharacter,
        IYuKimCharacter, IYuKiMotorGetter, IYuKiGravityGetterSetter, IYuKimModuleGetter, IYuKimTrackingTarget, IYuKimInputs
    {
        ///==================================================================================================================================
        // Internal Module Ignore 
        ///==================================================================================================================================
        [SerializeField] private YuKimModule _motorModule;
        public YuKimModule MotorModule => _motorModule;
        public YuKiMotor Motor => _motorModule.Motor;
        public Transform CameraTracking => _motorModule.locomotion.CameraTracking;

        /// <summary>
        /// Reads and writes go straight to the locomotion component, so callers change the module's
        /// gravity, not a copy of it.
        /// </summary>
        public Vector3 Gravity
        {
            get => _motorModule.locomotion.Gravity;
            set => _motorModule.locomotion.Gravity = value;
        }

        private void Awake()
        {
            // RequireComponent guarantees the YuKiMotor exists; Constructor runs first so the
            // module already holds its motor when it is registered.
            _motorModule.Constructor(GetComponent<YuKiMotor>());
            LifetimeCycleChildrenAdd(_motorModule);
            MotorCharacterChildrenAdd(_motorModule);
        }

        public Vector3 ReferenceForwardFromTarget(Vector3 targetPosition)
        {
            // Unit vector from the motor's transient position to the target; it is zero when the
            // two coincide, since normalized returns zero for near-zero vectors.
            return (targetPosition - Motor.TransientPosition).normalized;
        }

        public Vector3 ReferenceRightFromTarget(Vector3 targetPosition)
        {
            var dir = (targetPosition - Motor.TransientPosition).normalized;
            // Cross(up, dir) points to the right of dir: with up (0,1,0) and dir (0,0,1) it gives
            // (1,0,0).
            return Vector3.Cross(Motor.CharacterUp, dir).normalized;
        }

        public Vector3 CalculateMoveDirection(Vector3 forwardReference, Vector2 moveInput)
        {
            // Stick x maps to local right and stick y to local forward. Clamping keeps diagonals
            // from being faster: (1,1) becomes about (0.707, 0, 0.707).
            var inputVec =
                Vector3.ClampMagnitude(new Vector3(moveInput.x, 0f, moveInput.y), 1f); // Local Tangent Space Dir
            // The rotation turns the local vector into world space, with forward along the planar
            // reference and up along CharacterUp.
            return Quaternion.LookRotation(GetPlanarDir(forwardReference, Motor), Motor.CharacterUp) * inputVec;
        }

        public Vector3 CalculateRotateDirection(Vector3 forwardReference, Vector3 moveDirection)
        {
            var refPlanarDir = GetPlanarDir(forwardReference, Motor);

            // Every mode except VelocityDirection faces the reference; VelocityDirection faces the
            // move direction, which is zero when there is no input.
            if (_motorModule.ground.rotation.RotationMode != YuKimRotationMode.VelocityDirection)
                return refPlanarDir.normalized;
            else
                return moveDirection.normalized;
        }

        private Vector3 GetPlanarDir(Vector3 forwardReference, YuKiMotor motor)
        {
            var d = Vector3.ProjectOnPlane(forwardReference, motor.CharacterUp).normalized;
            // If the reference is parallel to up, the projection collapses, and the character's
            // forward is used as the fallback forward.
            if (d.sqrMagnitude < 0.0001f)
                d = motor.CharacterForward;
            return d;
        }

        public virtual void SetMotorInput(ref YuKimMotorInputs motorInputStruct, float deltaTime)
        {
            _motorModule.input.SetMotorInputInUpdate(ref motorInputStruct, deltaTime);
        }
    }
}
