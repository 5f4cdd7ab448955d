/*
 * Drives a four-wheeled body toward a world-space direction. Callers set the direction and the
 * brake through SetMoveDirection and SetBrakeInput, and the values persist. Each FixedUpdate turns
 * the heading error into a steering angle and a forward or reverse torque, then ramps the applied
 * steering and torque toward those targets. Awake gathers the wheels into left-then-right front
 * and rear lists and pushes the config onto the body and wheels, and Update copies each collider's
 * pose onto its mesh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Vehicle
{
    public class YuVeVehicleFourWheelArcadeEngine : YuVeVehicleBase
    {
        [Header("Reference")]
        [SerializeField] private Rigidbody rb;
        
        [Header("Wheels")]
        [SerializeField] private WheelCollider frontLeftWheel;
        [SerializeField] private WheelCollider frontRightWheel;
        [SerializeField] private WheelCollider rearLeftWheel;
        [SerializeField] private WheelCollider rearRightWheel;

        [Header("Wheel Meshes")]
        [SerializeField] private Transform frontLeftWheelMesh;
        [SerializeField] private Transform frontRightWheelMesh;
        [SerializeField] private Transform rearLeftWheelMesh;
        [SerializeField] private Transform rearRightWheelMesh;
        
        [Header("Settings")]
        [SerializeField] private YuVeFourWheelConfig config;

        /// <summary>
        /// Index 0 is the left wheel and 1 the right, and the mesh lists follow the same order,
        /// since UpdateWheels pairs them by index.
        /// </summary>
        private readonly List<WheelCollider> _frontWheels = new();
        private readonly List<WheelCollider> _rearWheels = new();
        private readonly List<Transform> _frontWheelMeshes = new();
        private readonly List<Transform> _rearWheelMeshes = new();

        private Vector3 _moveDirection;
        private float _targetSteer;
        private float _currentSteer;
        private float _targetTorque;
        private float _currentTorque;
        private float _currentBrake;

        private void Awake()
        {
            if (rb == null)
                rb = GetComponent<Rigidbody>();

            _frontWheels.Add(frontLeftWheel);
            _frontWheels.Add(frontRightWheel);
            _rearWheels.Add(rearLeftWheel);
            _rearWheels.Add(rearRightWheel);

            _frontWheelMeshes.Add(frontLeftWheelMesh);
            _frontWheelMeshes.Add(frontRightWheelMesh);
            _rearWheelMeshes.Add(rearLeftWheelMesh);
            _rearWheelMeshes.Add(rearRightWheelMesh);

            // Applied only here, so changes to the asset after Awake do not reach the body or
            // wheels through this class.
            config.ApplyRigidBodySettings(rb);

            foreach (var wheel in _frontWheels)
                config.ApplyWheelSettings(wheel);

            foreach (var wheel in _rearWheels)
                config.ApplyWheelSettings(wheel);
        }

        private void Update()
        {
            UpdateWheelMeshes();
        }

        private void FixedUpdate()
        {
            UpdateDriving();
        }

        public void SetMoveDirection(Vector3 direction)
        {
            // Only the horizontal part is kept, and long vectors are cut to length 1: (3, 5, 4)
            // becomes (0.6, 0, 0.8). Length does not otherwise scale torque; it only decides the
            // no-input test.
            direction.y = 0;

            if (direction.sqrMagnitude > 1f)
                direction.Normalize();

            _moveDirection = direction;
        }

        public void SetBrakeInput(bool isBraking)
        {
            _currentBrake = isBraking ? config.brakeForce : 0f;
        }

        private void UpdateDriving()
        {
            // A length under 0.01 counts as no input.
            if (_moveDirection.sqrMagnitude < 0.0001f)
            {
                _targetTorque = 0;
                _targetSteer = 0;

                var brake = _currentBrake;
                if (config.autoBrake)
                    brake = Mathf.Max(brake, config.brakeForce);

                ApplyBrakes(brake);
                // Steering and torque still ramp toward zero here, so the wheels straighten and
                // the drive fades instead of snapping.
                UpdateSteering();
                UpdateTorque();
                return;
            }

            ApplyBrakes(_currentBrake);

            // Forward speed in km/h, negative while rolling backward.
            var currentSpeed =
                Vector3.Dot(rb.linearVelocity, transform.forward) * 3.6f;

            var yaw =
                Vector3.SignedAngle(
                    transform.forward,
                    _moveDirection,
                    Vector3.up
                );

            if (Mathf.Abs(yaw) < config.steeringDeadZone)
                yaw = 0;

            // A target more than 90 degrees away is reached by reversing, and the yaw is mirrored
            // toward the rear, so 150 becomes 30 and -170 becomes -10.
            var useReverse =
                Mathf.Abs(yaw) > 90f;

            if (useReverse)
            {
                yaw = Mathf.Sign(yaw) *
                      (180f - Mathf.Abs(yaw));
            }

            // Steering is proportional to the heading error: 45 degrees gives 0.5 times
            // maxTurnAngle, which is 12.5 with the default 25.
            _targetSteer =
                Mathf.Clamp(
                    yaw / 90f,
                    -1f,
                    1f
                ) * config.maxTurnAngle;

            if (!useReverse)
            {
                // The speed cap removes drive torque rather than braking.
                _targetTorque =
                    currentSpeed < config.maxSpeed
                        ? config.motorTorque
                        : 0;
            }
            else
            {
                _targetTorque =
                    currentSpeed > -config.maxReverseSpeed
                        ? -config.motorTorque
                        : 0;
            }

            UpdateSteering();
            UpdateTorque();
        }

        private void UpdateSteering()
        {
            // The slew rate is six times maxTurnAngle per second: with 25 that is 150 degrees per
            // second, or 3 degrees per 0.02 s step, so full lock from centre takes about 0.17 s.
            _currentSteer =
                Mathf.MoveTowards(
                    _currentSteer,
                    _targetSteer,
                    config.maxTurnAngle * 6f * Time.fixedDeltaTime
                );

            foreach (var wheel in _frontWheels)
                wheel.steerAngle = _currentSteer;
        }

        private void UpdateTorque()
        {
            // Torque ramps at four times motorTorque per second: with 400, going from 0 to full
            // takes 0.25 s and from full forward to full reverse 0.5 s.
            _currentTorque =
                Mathf.MoveTowards(
                    _currentTorque,
                    _targetTorque,
                    config.motorTorque * 4f * Time.fixedDeltaTime
                );

            ApplyMotorTorque(_currentTorque);
        }

        private void ApplyMotorTorque(float torque)
        {
            if (config.torqueMode is
                YuVeWheelTorqueMode.Front or
                YuVeWheelTorqueMode.Both)
            {
                foreach (var wheel in _frontWheels)
                    wheel.motorTorque = torque;
            }

            if (config.torqueMode is
                YuVeWheelTorqueMode.Rear or
                YuVeWheelTorqueMode.Both)
            {
                foreach (var wheel in _rearWheels)
                    wheel.motorTorque = torque;
            }
        }

        /// <summary>
        /// Every wheel gets the same brake torque, with no split between front and rear.
        /// </summary>
        private void ApplyBrakes(float brake)
        {
            foreach (var wheel in _frontWheels)
                wheel.brakeTorque = brake;

            foreach (var wheel in _rearWheels)
                wheel.brakeTorque = brake;
        }

        private void UpdateWheelMeshes()
        {
            UpdateWheels(_frontWheels, _frontWheelMeshes);
            UpdateWheels(_rearWheels, _rearWheelMeshes);
        }

        private void UpdateWheels(
            List<WheelCollider> colliders,
            List<Transform> meshes
        )
        {
            for (var i = 0; i < colliders.Count; i++)
            {
                if (i >= meshes.Count)
                    continue;

                // GetWorldPose includes suspension travel, steering and wheel spin, so the mesh
                // follows all three.
                colliders[i].GetWorldPose(
                    out var pos,
                    out var rot
                );

                meshes[i].position = pos;
                meshes[i].rotation = rot;
            }
        }
    }
}
