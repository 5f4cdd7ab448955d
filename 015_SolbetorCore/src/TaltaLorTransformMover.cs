/*
 * Moves and turns a transform directly, with no physics, toward a horizontal direction at a target
 * speed. Each step, UpdateVelocity eases the speed toward the target, Move applies the velocity,
 * then Rotate turns toward LookDirection. This runs from Update unless UseExternalUpdate hands the
 * timing to a caller of ExternalUpdate. SetMoveDirection flattens and normalizes input, so
 * MoveDirection is always horizontal with length one or zero.
 */
using UnityEngine;

namespace Solbetor.Core
{
    [TaltaLorInfoScript("Transform Mover for horizontal testing without collision")]
    public sealed class TaltaLorTransformMover : TaltaLorMonoBehaviour
    {
        [Space(15)]
        [SerializeField] float _acceleration = 8f;
        [SerializeField] float _deceleration = 8f;
        /// <summary>
        /// Degrees per second; at 720 and a 0.02 s frame, rotation moves at most 14.4 degrees.
        /// </summary>
        [SerializeField] float _rotationSpeed = 720f;

        [Space(15)]
        [SerializeField] float _targetSpeed;

        public TaltaLorRotationMode RotationMode { get; set; }
        public Vector3 MoveDirection { get; private set; }
        public Vector3 LookDirection { get; set; }
        public Vector3 Velocity { get; private set; }

        /// <summary>
        /// When true, Update does nothing and the owner must call ExternalUpdate each frame.
        /// </summary>
        public bool UseExternalUpdate { get; set; }

        public void SetTargetSpeed(float targetSpeed)
        {
            // Negative speeds clamp to zero, so the mover never runs against MoveDirection.
            _targetSpeed = Mathf.Max(0f, targetSpeed);
        }

        private void Update()
        {
            if (UseExternalUpdate)
                return;

            InternalUpdate();
        }

        private void InternalUpdate()
        {
            UpdateVelocity();
            Move();
            Rotate();
        }

        public void ExternalUpdate()
        {
            // Setting the flag stops Update from also stepping, so only one call path drives
            // motion.
            if (!UseExternalUpdate)
                UseExternalUpdate = true;

            InternalUpdate();
        }

        private void UpdateVelocity()
        {
            // With no direction set the goal speed is zero, so the mover glides to a stop instead
            // of halting.
            float desiredSpeed = MoveDirection.sqrMagnitude > 0.0001f ? _targetSpeed : 0f;

            // Acceleration applies when speeding up; deceleration applies when slowing or holding
            // speed.
            float targetAccel =
                desiredSpeed > Velocity.magnitude
                    ? _acceleration
                    : _deceleration;

            // Speed changes by at most rate times delta time: from 0 toward 5 with a rate of 8 and
            // a 0.02 s frame, it reaches 0.16.
            float speed = Mathf.MoveTowards(
                Velocity.magnitude,
                desiredSpeed,
                targetAccel * Time.deltaTime);

            // While stopping, the old velocity direction is kept so the object slows along its
            // path. Once both vectors are near zero, the velocity is zero.
            Vector3 finalMoveDirection =
                MoveDirection.sqrMagnitude > 0.0001f ? MoveDirection.normalized :
                Velocity.sqrMagnitude > 0.0001f ? Velocity.normalized :
                Vector3.zero;

            Velocity = finalMoveDirection * speed;
        }

        private void Move()
        {
            transform.position += Velocity * Time.deltaTime;
        }

        private void Rotate()
        {
            // A zero LookDirection keeps the current facing; Stop relies on this.
            if (LookDirection.sqrMagnitude < 0.0001f)
                return;

            // Using Vector3.up as the up axis keeps the object upright, though a LookDirection
            // with a y part also pitches it.
            Quaternion targetRotation =
                Quaternion.LookRotation(
                    LookDirection.normalized,
                    Vector3.up);

            transform.rotation =
                Quaternion.RotateTowards(
                    transform.rotation,
                    targetRotation,
                    _rotationSpeed * Time.deltaTime);
        }

        private void MoveForwardLeft()
        {
            SetMoveDirection(transform.forward - transform.right);
        }

        private void MoveForward()
        {
            SetMoveDirection(transform.forward);
        }

        private void MoveForwardRight()
        {
            SetMoveDirection(transform.forward + transform.right);
        }

        private void MoveLeft()
        {
            SetMoveDirection(-transform.right);
        }

        private void Stop()
        {
            SetMoveDirection(Vector3.zero);
            LookDirection = Vector3.zero;
        }

        private void MoveRight()
        {
            SetMoveDirection(transform.right);
        }

        private void MoveBackLeft()
        {
            SetMoveDirection(-transform.forward - transform.right);
        }

        private void MoveBack()
        {
            SetMoveDirection(-transform.forward);
        }

        private void MoveBackRight()
        {
            SetMoveDirection(-transform.forward + transform.right);
        }

        public void SetMoveDirection(Vector3 direction)
        {
            // Zeroing y before the length check means a straight-up input counts as no input.
            direction.y = 0f;

            if (direction.sqrMagnitude < 0.0001f)
            {
                MoveDirection = Vector3.zero;
                return;
            }

            // Normalizing makes diagonals such as forward + right as fast as straight moves.
            direction.Normalize();
            MoveDirection = direction;
        }
    }
}
