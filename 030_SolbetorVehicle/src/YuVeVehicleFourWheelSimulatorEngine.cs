/*
 * Drives a four-wheeled body from a two-axis input in which y is throttle and x is steering.
 * SetMoveInput and SetBrakeInput store the values. Each FixedUpdate, MoveWheels turns throttle and
 * forward speed into motor and brake torque, then FrontWheelTurn sets the steer angle directly,
 * without ramping. Awake collects wheels and meshes into left-then-right lists and applies the
 * config, and Update copies the collider poses onto the meshes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Vehicle
{
    public class YuVeVehicleFourWheelSimulatorEngine : YuVeVehicleBase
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
        [SerializeField] private YuVeFourWheelConfig _config;

        private readonly List<Transform> _frontWheelMeshes = new();
        private readonly List<Transform> _rearWheelMeshes = new();
        private readonly List<WheelCollider> _frontWheels = new();
        private readonly List<WheelCollider> _rearWheels = new();

        private float forwardInput;
        private float turnInput;
        private float currentBrake;
        /// <summary>
        /// Recomputed at the start of every MoveWheels call, so it carries nothing between steps.
        /// </summary>
        private bool _isChangingDirection;
        /// <summary>
        /// Speed in km/h above which input against the direction of travel counts as a direction
        /// change.
        /// </summary>
        private const float DirectionSwitchSpeed = 2f;

        private void Awake()
        {
            if (rb == null)
                rb = GetComponent<Rigidbody>();

            // ホイールメッシュの追加
            _frontWheelMeshes.Add(frontLeftWheelMesh);
            _frontWheelMeshes.Add(frontRightWheelMesh);
            _rearWheelMeshes.Add(rearLeftWheelMesh);
            _rearWheelMeshes.Add(rearRightWheelMesh);
            
            // ホイールの追加
            _frontWheels.Add(frontLeftWheel);
            _frontWheels.Add(frontRightWheel);
            _rearWheels.Add(rearLeftWheel);
            _rearWheels.Add(rearRightWheel);

            // Settings are applied only here; later asset changes do not reach the body or wheels
            // through this class.
            _config.ApplyRigidBodySettings(rb);
            _config.ApplyWheelSettings(frontLeftWheel);
            _config.ApplyWheelSettings(frontRightWheel);
            _config.ApplyWheelSettings(rearLeftWheel);
            _config.ApplyWheelSettings(rearRightWheel);
        }

        private void Update()
        {
            UpdateWheelMeshes();
        }

        private void FixedUpdate()
        {
            MoveWheels();
            FrontWheelTurn();
        }

        public void SetMoveInput(Vector2 moveVector)
        {
            // Each axis is clamped on its own, so a diagonal (1, 1) keeps full throttle and full
            // steering.
            forwardInput = Mathf.Clamp(moveVector.y, -1f, 1f);
            turnInput = Mathf.Clamp(moveVector.x, -1f, 1f);
        }

        public void SetBrakeInput(bool isBraking)
        {
            currentBrake = isBraking ? _config.brakeForce : 0f;
        }

        private void MoveWheels()
        {
            var localVelocity = Vector3.Dot(rb.linearVelocity, transform.forward) * 3.6f;
            var isMovingForward = localVelocity > DirectionSwitchSpeed;
            var isMovingBackward = localVelocity < -DirectionSwitchSpeed;
            var isInputForward = forwardInput > 0f;
            var isInputBackward = forwardInput < 0f;
            float torque;
            _isChangingDirection = false;

            // For example, throttle -1 at 10 km/h forward is a direction change. At 1.5 km/h it is
            // not, and reverse torque applies at once.
            if (isInputBackward && isMovingForward)
            {
                _isChangingDirection = true;
            }
            if (isInputForward && isMovingBackward)
            {
                _isChangingDirection = true;
            }

            if (_isChangingDirection)
            {
                torque = 0;
                // During a direction change, drive is cut and every wheel gets a brake torque of
                // 1, not brakeForce; the early return below keeps that value for this step.
                ApplyBrakes(1f);
            }
            else if (Mathf.Abs(forwardInput) > 0.01f)
            {
                // Torque scales with throttle, so 0.5 gives 200 with the default 400. It drops to
                // zero past the forward or reverse speed cap.
                torque = (forwardInput > 0f && localVelocity < _config.maxSpeed) ||
                         (forwardInput < 0f && localVelocity > -_config.maxReverseSpeed)
                    ? forwardInput * _config.motorTorque
                    : 0;
            }
            else
            {
                if (Mathf.Abs(localVelocity) > 1f)
                {
                    // With no throttle, torque opposes the motion: at 20 km/h forward it is -1500
                    // by default, and below 1 km/h none is applied.
                    torque = -Mathf.Sign(localVelocity) * _config.torqueBrakeForce;
                }
                else
                {
                    torque = 0f;
                }
            }

            if (_config.torqueMode is
                YuVeWheelTorqueMode.Front or
                YuVeWheelTorqueMode.Both)
            {
                foreach (var frontWheel in _frontWheels)
                {
                    frontWheel.motorTorque = torque;
                }
            }

            if (_config.torqueMode is
                YuVeWheelTorqueMode.Rear or
                YuVeWheelTorqueMode.Both)
            {
                foreach (var rearWheel in _rearWheels)
                {
                    rearWheel.motorTorque = torque;
                }
            }

            // Skips the brake logic so that the direction-change brake above is not overwritten.
            if (_isChangingDirection) return;

            // autoBrake adds the full brakeForce while the throttle is released, on top of the
            // counter-torque. Otherwise the manual brake value applies, which is zero when not
            // braking.
            if (_config.autoBrake &&
                Mathf.Abs(forwardInput) < 0.01f)
            {
                ApplyBrakes(_config.brakeForce);
            }
            else
            {
                ApplyBrakes(currentBrake);
            }
        }

        private void FrontWheelTurn()
        {
            foreach (var wheel in _frontWheels)
            {
                // The angle follows the input at once: 0.4 with a maxTurnAngle of 25 gives 10
                // degrees.
                wheel.steerAngle = turnInput * _config.maxTurnAngle;
            }
        }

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
            IReadOnlyList<WheelCollider> colliders,
            IReadOnlyList<Transform> meshes
        )
        {
            for (var i = 0; i < colliders.Count; i++)
            {
                if (i >= meshes.Count) continue;

                // The pose includes suspension travel, steering and spin.
                colliders[i].GetWorldPose(out var pos, out var rot);

                meshes[i].position = pos;
                meshes[i].rotation = rot;
            }
        }
    }
}
