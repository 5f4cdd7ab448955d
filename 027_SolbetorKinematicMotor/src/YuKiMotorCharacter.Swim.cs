/*
 * Handles swimming. It detects water with an overlap query, moves the stance into and out of
 * Swimming, and, while swimming, drives velocity and rotation and tracks breath.
 * BeforeCharacterUpdate tests a reference point against the first overlapped water collider and
 * stores that collider as the active water zone. UpdateVelocity needs that zone: it steers toward
 * move input, vertical input and delayed buoyancy, and keeps the reference point inside the water.
 * It then calls UpdateUnderwater, which switches the underwater state with two thresholds and
 * drains or refills breath.
 */
using Atomic.Elements;
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public sealed class YuKimSwimComponent : YuKimBaseComponent
    {
        public IExpression<bool> IsSwimmingAllowed = new AndExpression(4);

        [SerializeField]
        bool _isEnabled = true;
        [SerializeField]
        float _velocityMultiplierOnEnterSwimmingMode = 0.1f;
        [SerializeField]
        float _smoothness = 1f;
        [SerializeField]
        float _rotationSmoothness = 1f;

        [SerializeField]
        float _buoyancyForce = 0.5f;
        [SerializeField]
        float _buoyancyDelay = 5f;

        [SerializeField]
        float _enterUnderWaterThreshold = -0.2f;
        [SerializeField]
        float _exitUnderWaterThreshold = -0.1f;
        [SerializeField]
        float _maxUnderWaterTime = 30f;
        [SerializeField]
        float _breathRecoveryTime = 5f;

        [SerializeField]
        Transform _waterReferencePoint;
        [SerializeField] LayerMask _waterLayer;

        /// <summary>
        /// Breath is a fraction from 0 to 1, clamped after each change.
        /// </summary>
        float _breath = 1f;
        bool _isUnderWater;
        /// <summary>
        /// Reused overlap buffer; only its first entry is examined.
        /// </summary>
        Collider[] _probedColliders = new Collider[8];

        float _verticalInput;
        float _swimmingNeutralTimer;
        Collider _waterZoneCollider;

        public bool IsSwimmingAllowedAsValue => IsSwimmingAllowed.Invoke();
        public float WaterBreath => _breath;
        public bool IsUnderWater => _isUnderWater;
        private float GetActualSpeedValue()
        {
            return Owner.locomotion.GetCurrentMaxSpeed;
        }

        public void OnStanceExit()
        {
            Owner.Motor.SetMotorGroundingEnabled(true);

            _swimmingNeutralTimer = 0;
            _breath = 1f;
            _isUnderWater = false;
        }

        public void OnStanceEnter()
        {
            // Entering and leaving both reset the neutral timer, breath and underwater flag, so
            // each swim starts fresh.
            _swimmingNeutralTimer = 0;
            _breath = 1f;
            _isUnderWater = false;

            Owner.Motor.SetMotorGroundingEnabled(false);
        }

        public void SetInput(bool isUpHold, bool isDownHold)
        {
            if (!_isEnabled) return;
            if (!IsSwimmingAllowed.Invoke()) return;

            // Up wins over down when both are held; when disabled or not allowed, the last value
            // stays.
            _verticalInput = 0;
            if (isUpHold)
            {
                _verticalInput = 1;
            }
            else if (isDownHold)
            {
                _verticalInput = -1;
            }
        }

        public override void BeforeCharacterUpdate(float deltaTime)
        {
            // Trigger colliders are included, and only the water layer is queried.
            var hitCount = Owner.Motor.CharacterOverlap(Owner.Motor.TransientPosition, Owner.Motor.TransientRotation, _probedColliders, _waterLayer.value, QueryTriggerInteraction.Collide);

            // Only the first hit is examined; with no hit the stance is left unchanged.
            if (hitCount > 0 && _probedColliders[0])
            {
                var waterPoint = Physics.ClosestPoint(_waterReferencePoint.position, _probedColliders[0], _probedColliders[0].transform.position, _probedColliders[0].transform.rotation);

                // Physics.ClosestPoint returns the query point itself when it lies inside the
                // collider, so equality means the reference point is in the water.
                if (waterPoint == _waterReferencePoint.position)
                {
                    // Only standing or crouching characters start swimming; on entry the base
                    // velocity is scaled, by default to a tenth.
                    if (Owner.locomotion.StanceMode == YuKimStanceMode.Standing ||
                        Owner.locomotion.StanceMode == YuKimStanceMode.Crouching)
                    {
                        _waterZoneCollider = _probedColliders[0];
                        Owner.Motor.BaseVelocity *= _velocityMultiplierOnEnterSwimmingMode;
                        Owner.locomotion.NewStanceMode(YuKimStanceMode.Swimming);
                    }
                }
                else
                {
                    // Leaving always goes to Standing, whatever stance came before swimming.
                    if (Owner.locomotion.StanceMode == YuKimStanceMode.Swimming)
                    {
                        _waterZoneCollider = null;
                        Owner.locomotion.NewStanceMode(YuKimStanceMode.Standing);
                    }
                }
            }
        }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            if (!IsStanceCondition()) return;

            if (!Owner.input.InputRotateRequest.Consume(out var rotateDir)) rotateDir = Vector3.zero;
            if (rotateDir != Vector3.zero && _rotationSmoothness > 0)
            {
                var smoothedLookInputDirection = Vector3
                    .Slerp(Owner.Motor.CharacterForward, rotateDir,
                        1 - Mathf.Exp(-_rotationSmoothness * deltaTime)).normalized;

                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, Owner.Motor.CharacterUp);
            }

            var currentUp = (currentRotation * Vector3.up);
            // The up eases toward the direction opposite gravity with the same smoothness as the
            // facing.
            var targetUp = -Owner.locomotion.Gravity;
            var smoothUp = Vector3.Slerp(currentUp, targetUp, 1 - Mathf.Exp(-_rotationSmoothness * deltaTime));
            currentRotation = Quaternion.FromToRotation(currentUp, smoothUp) * currentRotation;
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (!IsStanceCondition()) return;

            if (!Owner.input.InputMoveRequest.Consume(out var moveDir)) moveDir = Vector3.zero;

            // Without an active water zone, the move request is still consumed but the velocity is
            // left unchanged.
            if (!_waterZoneCollider) return;
            var targetMoveDirection = moveDir;

            // With the defaults, after 5 seconds with no vertical and no move input, up times 0.5
            // joins the target, so the character rises at half the current max speed.
            if (_verticalInput == 0 && targetMoveDirection.sqrMagnitude <= 0.0001f)
            {
                _swimmingNeutralTimer += deltaTime;
                if (_swimmingNeutralTimer >= _buoyancyDelay)
                {
                    targetMoveDirection += Owner.Motor.CharacterUp * _buoyancyForce;
                }
            }
            else
            {
                _swimmingNeutralTimer = 0f;
            }

            targetMoveDirection += Owner.Motor.CharacterUp * _verticalInput;

            Vector3 targetMovementVelocity = targetMoveDirection * GetActualSpeedValue();
            // With smoothness 1 and dt 0.02, only about 2% of the gap closes per update, so swim
            // speed changes slowly.
            currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1 - Mathf.Exp(-_smoothness * deltaTime));

            // The transient position terms cancel, leaving the reference point's predicted
            // position after this step.
            var nextPosition = Owner.Motor.TransientPosition + currentVelocity * deltaTime
                                              + (_waterReferencePoint.position - Owner.Motor.TransientPosition);
            var nextPoint = Physics.ClosestPoint(nextPosition, _waterZoneCollider, _waterZoneCollider.transform.position, _waterZoneCollider.transform.rotation);

            // If that point would leave the water collider, the velocity along the direction from
            // the surface point (lowered by 0.1) to the predicted point is removed; the reference
            // point stays in the water but can slide along the surface.
            if (nextPoint != nextPosition)
            {
                var overlapLimit = new Vector3(0, -0.1f, 0);
                var pushDir = (nextPosition - (nextPoint + overlapLimit)).normalized;
                currentVelocity = Vector3.ProjectOnPlane(currentVelocity, pushDir);
            }

            UpdateUnderwater(deltaTime);
        }

        public float GetWaterReferencePointDepth()
        {
            // No water zone gives depth 0, which reads as not underwater.
            if (!_waterZoneCollider) return 0;

            // Depth is measured against the top of the collider's world bounds; negative values
            // mean below that height.
            var surfaceHeight = _waterZoneCollider.bounds.max.y;

            var depth = _waterReferencePoint.position.y - surfaceHeight;

            return depth;
        }

        public void UpdateUnderwater(float deltaTime)
        {
            var depth = GetWaterReferencePointDepth();

            // Two thresholds give hysteresis: with the defaults, the state turns on below -0.2 and
            // off only above -0.1, so bobbing near one height does not flicker.
            if (!_isUnderWater && depth < _enterUnderWaterThreshold)
            {
                _isUnderWater = true;
            }
            else if (_isUnderWater && depth > _exitUnderWaterThreshold)
            {
                _isUnderWater = false;
            }

            if (_isUnderWater)
            {
                // Breath drains at 1/_maxUnderWaterTime per second, so full breath lasts 30 s by
                // default and refills from empty in 5 s; a zero or negative time stops that
                // direction.
                if (_maxUnderWaterTime > 0)
                {
                    float drainRate = 1f / _maxUnderWaterTime;
                    _breath -= drainRate * deltaTime;
                }
            }
            else
            {
                if (_breathRecoveryTime > 0)
                {
                    float recoveryRate = 1f / _breathRecoveryTime;
                    _breath += recoveryRate * deltaTime;
                }
            }
            _breath = Mathf.Clamp01(_breath);
            // Fires on every call while breath stays at zero, not only once on reaching it.
            if (_breath <= 0)
            {
                Owner.events.OnWaterBreathEmpty.Invoke();
            }
        }

        bool IsStanceCondition()
        {
            return Owner.locomotion.StanceMode == YuKimStanceMode.Swimming;
        }

    }
}
