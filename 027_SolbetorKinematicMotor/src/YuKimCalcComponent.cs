/*
 * Turns the motor's base velocity, once per character update, into the motion values stored in
 * CalculatedMotorStruct: total, vertical and planar speed, per-gait maximum speeds, velocity in
 * the character's own right/forward frame, planar acceleration, normalized and quantized
 * direction, heading angle and turn delta. Two values compare against the previous call:
 * acceleration uses PrevPlanarSpeed kept inside the struct, and turn delta uses the private
 * _prevAngle. CalcAfterCharacterUpdate should therefore run exactly once per update, or both
 * values will be measured over the wrong interval.
 */
using UnityEngine;
using Solbetor.Core;


namespace Solbetor.Kinematic.Motor
{
    [System.Serializable]
    public sealed class YuKimCalcComponent : YuKimBaseComponent
    {
        /// <summary>
        /// NOTE: 현재 모프 프레임의 정지된 계산된 모션 상황에 대한 값
        /// </summary>
        [System.NonSerialized] public YuKimCalculatedMotorStruct CalculatedMotorStruct;

        /// <summary>
        /// Lower bound for the acceleration divisor, so that a deltaTime of 0 divides by 0.0001
        /// instead of by zero.
        /// </summary>
        const float Eps = 0.0001f;
        /// <summary>
        /// Planar speed must be above 0.01 to count as moving. At or below it, the direction and
        /// angle outputs are forced to zero.
        /// </summary>
        const float MoveThreshold = 0.01f;

        /// <summary>
        /// Local Euler angles from the previous CalculateTurnDelta call. They start at zero, so the
        /// first call measures yaw from 0 degrees.
        /// </summary>
        Vector3 _prevAngle;

        // -----------------------------------------------------------

        public void CalcAfterCharacterUpdate(float deltaTime)
        {
            // This is a ref alias, so every write below lands in CalculatedMotorStruct itself.
            ref var motor = ref CalculatedMotorStruct;
            var locomotion = Owner.locomotion;

            Vector3 baseVelocity = Owner.Motor.BaseVelocity;
            Vector3 up = Owner.Motor.CharacterUp;
            Vector3 forward = Owner.Motor.CharacterForward;
            Vector3 right = Owner.Motor.CharacterRight;

            // ---------------------------------------------------
            // 1. Basic Speed
            // ---------------------------------------------------
            motor.TotalSpeed = baseVelocity.magnitude;

            // ---------------------------------------------------
            // 2. Vertical Speed
            // ---------------------------------------------------
            motor.VerticalSpeed = Vector3.Dot(baseVelocity, up);

            // ---------------------------------------------------
            // 3. Planar Velocity
            // ---------------------------------------------------
            motor.PlanarVelocity = Vector3.ProjectOnPlane(baseVelocity, up);
            // PlanarVelocity is baseVelocity with its component along up removed, so this is
            // horizontal speed relative to the character.
            motor.PlanarSpeed = motor.PlanarVelocity.magnitude;

            motor.IsPlanarMoving = motor.PlanarSpeed > MoveThreshold;

            // ---------------------------------------------------
            // 4. Gait Max Speed (Threshold 비교용)
            // ---------------------------------------------------
            motor.WalkingMaxSpeed = locomotion.GetMaxSpeedFor(YuKimGaitMode.Walking);
            // These per-gait maximum speeds are read for the current rotation and stance mode, so
            // other code can compare PlanarSpeed against each gait's ceiling.
            motor.RunningMaxSpeed = locomotion.GetMaxSpeedFor(YuKimGaitMode.Running);
            motor.SprintingMaxSpeed = locomotion.GetMaxSpeedFor(YuKimGaitMode.Sprinting);


            // ---------------------------------------------------
            // 5. Local Direction Speed
            // ---------------------------------------------------
            float forwardSpeed = Vector3.Dot(motor.PlanarVelocity, forward);
            // Dot products against the character axes give signed speeds, for example forward 3
            // and right -1 when moving forward and to the left.
            float rightSpeed = Vector3.Dot(motor.PlanarVelocity, right);

            // Right goes into x and forward into z, matching Unity's local axis layout; y is
            // always 0.
            motor.LocalPlanarVelocity = new Vector3(rightSpeed, 0f, forwardSpeed);
            motor.LocalForwardSpeed = motor.LocalPlanarVelocity.z;
            motor.LocalRightSpeed = motor.LocalPlanarVelocity.x;

            // ---------------------------------------------------
            // 6. Acceleration
            // ---------------------------------------------------
            motor.PlanarAcceleration = (motor.PlanarSpeed - motor.PrevPlanarSpeed) / Mathf.Max(deltaTime, Eps);
            // The previous speed is stored only after the acceleration has been computed. For
            // example, going from 3 to 5 over 0.02 s gives (5-3)/0.02 = 100 units/s².
            motor.PrevPlanarSpeed = motor.PlanarSpeed;

            // ---------------------------------------------------
            // 7. Direction Normalized
            // ---------------------------------------------------
            if (motor.IsPlanarMoving)
            {
                // Dividing by PlanarSpeed gives the cosine along each axis; for example, pure
                // forward motion at speed 4 gives forward 1 and right 0. The clamp keeps rounding
                // error inside [-1, 1].
                motor.ForwardNormalized = Mathf.Clamp(motor.LocalForwardSpeed / motor.PlanarSpeed, -1f, 1f);
                motor.RightNormalized = Mathf.Clamp(motor.LocalRightSpeed / motor.PlanarSpeed, -1f, 1f);
            }
            else
            {
                // When standing still, the division by a near-zero speed is skipped and both
                // directions are zeroed.
                motor.ForwardNormalized = 0;
                motor.RightNormalized = 0;
            }

            motor.Direction = new Vector2(motor.RightNormalized, motor.ForwardNormalized);
            // A zero Direction stays zero after normalization.
            motor.DirectionNormalized = motor.Direction.normalized;

            // This uses the same ExtQuantized(0.5f) step that the input component applies to
            // CalcMoveInput.
            motor.ForwardQuantized = motor.ForwardNormalized.ExtQuantized(0.5f);
            motor.RightQuantized = motor.RightNormalized.ExtQuantized(0.5f);
            motor.DirectionQuantized = new Vector2(motor.RightQuantized, motor.ForwardQuantized);

            // ---------------------------------------------------
            // 8. Angle
            // ---------------------------------------------------
            motor.LocalDirectionAngle =
                motor.IsPlanarMoving
                    ? Mathf.Atan2(motor.LocalRightSpeed, motor.LocalForwardSpeed) * Mathf.Rad2Deg
                    : 0f;

            // ---------------------------------------------------
            // 9. Turn Delta
            // ---------------------------------------------------
            motor.TurnDelta = CalculateTurnDelta();
        }

        /// <summary>
        /// Returns the yaw change of the motor transform since the last call, measured relative to
        /// the attached rigidbody's rotation.
        /// </summary>
        private float CalculateTurnDelta()
        {
            var motor = Owner.Motor;

            // A missing rigidbody falls back to identity, so the yaw is then measured in world
            // space.
            Quaternion currentRot = motor.AttachedRigidbody
                ? motor.AttachedRigidbody.rotation
                : Quaternion.identity;

            Quaternion currentLocalRot =
                Quaternion.Inverse(currentRot) * motor.transform.rotation;

            var currentAngle = currentLocalRot.eulerAngles;

            // DeltaAngle wraps the difference into [-180, 180]; for example, going from 350 to 10
            // gives 20 rather than -340.
            float turnDelta = Mathf.DeltaAngle(_prevAngle.y, currentAngle.y);

            // The full current angles are stored here, which is why this method must run only once
            // per update.
            _prevAngle = currentAngle;

            return turnDelta;
        }
    }
}
