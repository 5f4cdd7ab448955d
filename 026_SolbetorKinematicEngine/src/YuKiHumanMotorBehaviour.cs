/*
 * Turns a stored movement intent into a YuKiMotor's rotation and velocity. Awake registers the
 * component as the motor's character. Each physics step the motor then calls PostGroundingUpdate,
 * UpdateRotation, UpdateVelocity and AfterCharacterUpdate in that order, all reading the intent
 * last given to UpdateMovementIntent. A jump press is latched until the next velocity update.
 * Landing, and the start or stop of ground movement, are reported through events.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// The game's character controller on a YuKiMotor: turns the last movement intent into velocity
    /// (walk/run/sprint on the ground, air control and gravity in the air, jump) and facing. Input
    /// is gated by Condition (e.g. stun); gravity still applies while it is closed.
    /// </summary>
    [RequireComponent(typeof(YuKiMotor))]
    public class YuKiHumanMotorBehaviour : TaltaLorMonoBehaviour, IYuKiMotorCharacter
    {
        /// <summary>
        /// Planar speed, in units per second, above which a stably grounded character counts as
        /// ground moving.
        /// </summary>
        private const float GroundMovingThreshold = 0.1f;

        [SerializeField] private float _walkSpeed = 2f;
        [SerializeField] private float _runSpeed = 5f;
        [SerializeField] private float _sprintSpeed = 8f;
        [SerializeField] private float _groundSharpness = 15f;
        [SerializeField] private float _airSpeed = 5f;
        [SerializeField] private float _airAcceleration = 15f;
        [SerializeField] private float _airDrag = 0.1f;
        [SerializeField] private Vector3 _gravity = new Vector3(0f, -30f, 0f);
        [SerializeField] private float _jumpUpSpeed = 10f;
        [SerializeField] private float _rotationSharpness = 10f;

        private YuKiMotor _motor;
        private YuKiHumanMotorBehaviourIntent _intent;
        /// <summary>
        /// Set by Jump and cleared by the next UpdateVelocity, whether or not the jump could
        /// happen.
        /// </summary>
        private bool _jumpRequested;

        public event Action OnLanded;
        public event Action<bool> OnGroundMoving;

        public YuKiMotor Motor => _motor ? _motor : _motor = GetComponent<YuKiMotor>();
        public IExpression<bool> Condition { get; } = new AndExpression();
        public bool IsSprintHold { get; set; }
        public bool IsWalkHold { get; set; }
        public bool IsGroundMoving { get; private set; }
        public float WalkSpeed => _walkSpeed;
        public float RunSpeed => _runSpeed;
        public float SprintSpeed => _sprintSpeed;

        private void Awake()
        {
            Motor.CharacterMotor = this;
        }

        /// <summary>Takes this frame's intent; a jump press is kept until the next motor step.</summary>
        public void UpdateMovementIntent(YuKiHumanMotorBehaviourIntent intent)
        {
            // The intent stays in force for every motor step until the next call replaces it.
            _intent = intent;
            IsSprintHold = intent.IsMoveSprint;
            IsWalkHold = intent.IsMoveWalk;
            if (intent.IsJumpDown)
            {
                Jump();
            }
        }

        public void Jump() => _jumpRequested = true;

        public void SetGroundMoving(bool value)
        {
            if (IsGroundMoving == value)
            {
                return;
            }

            IsGroundMoving = value;
            OnGroundMoving?.Invoke(value);
        }

        public void RaiseLanded() => OnLanded?.Invoke();

        /// <summary>Off: the motor stops simulating, and the character is placed only through the motor's setters.</summary>
        public void SetHumanMotorSimulationEnabled(bool value) => Motor.enabled = value;

        public void BeforeCharacterUpdate(float deltaTime)
        {
        }

        public bool CanCollideWith(Collider coll) => true;

        public void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
        {
        }

        public void GroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
        }

        public void PostGroundingUpdate(float deltaTime)
        {
            // LastGroundingStatus is the previous step's probe, so this fires once, on the step
            // that first finds stable ground.
            if (Motor.GroundingStatus.IsStableOnGround && !Motor.LastGroundingStatus.IsStableOnGround)
            {
                RaiseLanded();
            }
        }

        public void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            if (!Condition.Invoke())
            {
                return;
            }

            var up = Motor.CharacterUp;
            // Looking mode faces the look direction and any other mode faces the move direction;
            // the result is flattened onto the character's horizontal plane and ignored when near
            // zero.
            var facing = _intent.RotationMode == TaltaLorRotationMode.Looking ? _intent.RotateDirection : _intent.MoveDirection;
            facing = Vector3.ProjectOnPlane(facing, up);
            if (facing.sqrMagnitude < 1e-6f)
            {
                return;
            }

            // The blend factor depends on elapsed time: with sharpness 10 and a 0.02 s step it is
            // 1 - exp(-0.2), about 0.18 of the remaining turn.
            var smoothed = Vector3.Slerp(Motor.CharacterForward, facing.normalized, 1f - Mathf.Exp(-_rotationSharpness * deltaTime));
            if (smoothed.sqrMagnitude > 1e-6f)
            {
                currentRotation = Quaternion.LookRotation(smoothed.normalized, up);
            }
        }

        public void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            var allowed = Condition.Invoke();
            // Closing Condition zeroes the input, so on the ground the velocity eases toward a
            // stop.
            var move = allowed ? _intent.MoveDirection : Vector3.zero;
            var up = Motor.CharacterUp;
            var grounding = Motor.GroundingStatus;

            if (grounding.IsStableOnGround)
            {
                var normal = grounding.GroundNormal;
                // Velocity is first turned along the ground slope, keeping its length, then eased
                // toward the target; with sharpness 15 and a 0.02 s step about 26 percent of the
                // gap closes.
                currentVelocity = Motor.GetDirectionTangentToSurface(currentVelocity, normal) * currentVelocity.magnitude;
                var inputRight = Vector3.Cross(move, up);
                // Crossing the ground normal with the input's right axis gives a slope tangent
                // with the input heading; its length is input length times gait speed, so a move
                // of length 0.5 at run speed 5 asks for 2.5.
                var target = Vector3.Cross(normal, inputRight).normalized * (move.magnitude * CurrentSpeed());
                currentVelocity = Vector3.Lerp(currentVelocity, target, 1f - Mathf.Exp(-_groundSharpness * deltaTime));
            }
            else
            {
                if (move.sqrMagnitude > 0f)
                {
                    var planar = Vector3.ProjectOnPlane(currentVelocity, up);
                    // Planar speed is capped at airSpeed, or at the current planar speed if that
                    // is higher, so input can steer faster motion but not add to it.
                    var added = Vector3.ClampMagnitude(planar + move * (_airAcceleration * deltaTime), Mathf.Max(_airSpeed, planar.magnitude)) - planar;
                    currentVelocity += added;
                }

                currentVelocity += _gravity * deltaTime;
                // Drag divides the whole velocity: at 0.1 and a 0.02 s step it scales by 1/1.002.
                currentVelocity *= 1f / (1f + _airDrag * deltaTime);
            }

            if (_jumpRequested)
            {
                _jumpRequested = false;
                if (allowed && grounding.IsStableOnGround)
                {
                    // ForceUnGround skips the next ground probes so the snap does not pull the
                    // character back down.
                    Motor.ForceUnGround();
                    // The upward part of the velocity is replaced, not added to: a fall speed of
                    // -3 becomes +10 with the default jump speed.
                    currentVelocity += up * _jumpUpSpeed - Vector3.Project(currentVelocity, up);
                }
            }
        }

        public void AfterCharacterUpdate(float deltaTime)
        {
            var planar = Vector3.ProjectOnPlane(Motor.BaseVelocity, Motor.CharacterUp);
            SetGroundMoving(Motor.GroundingStatus.IsStableOnGround && planar.magnitude > GroundMovingThreshold);
        }

        public void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
        }

        public void DiscreteCollisionDetected(Collider hitCollider)
        {
        }

        /// <summary>
        /// Walk wins over sprint, and run applies when neither is held.
        /// </summary>
        private float CurrentSpeed() => IsWalkHold ? _walkSpeed : IsSprintHold ? _sprintSpeed : _runSpeed;
    }
}
