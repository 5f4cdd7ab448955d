using UnityEngine;
using UnityEngine.Serialization;
using Solbetor.Kinematic.Engine;


namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// NOTE :
    /// unmanaged
    /// 유니티와 관련된 struct, detail, method 를 Unity Job System, Burst, HPC#을 사용할 수 없습니다.
    /// Unity 종속에서 작업이 불가능합니다. 일반 CS 로 작업해야할 수 있습니다.
    /// </summary>
    [System.Serializable]
    public sealed class YuKimGroundComponent : YuKimBaseComponent
    {
        /// <summary>
        /// Sub-components are constructed by Ground and their allow-conditions are wired here.
        /// </summary>
        public readonly Atomic.Elements.IExpression<bool> IsGroundAllowed = new Atomic.Elements.AndExpression(4);

        /// <summary>
        /// NOTE :
        /// 서브 컴포넌트
        /// </summary>
        public YuKimJumpComponent jump; // NOTE : 점프

        public YuKimCrouchComponent crouch; // NOTE : 크라우치
        public YuKimRotationComponent rotation; // NOTE : 회전

        // NOTE : 서로 개별적으로 속도 최고 가속/편차를 설정
        [SerializeField] bool _useSeparateSharpness = true;
        /// <summary>
        /// Both sharpness values are exponential smoothing rates per second.
        /// </summary>
        [SerializeField] float _accelSharpness = 10f;
        [SerializeField] float _decelSharpness = 10f;
        /// <summary>
        /// Overwritten every grounded frame while separate sharpness is on, so the serialized value
        /// only matters when it is off.
        /// </summary>
        [SerializeField] float _defaultSharpness = 20f;


        // -------------------------------------------------------
        // - 파라미터 설명
        //
        // _velocityDrag
        //    공중에서 이동 속도 저항(커지면 멈추는 느낌)
        //
        // _airSpeed / _airAcceleration
        //    공중에서의 이동 제어력
        //    - SpeedMultiply
        //      ㄴ 공중에서도 바닥보다 빨라지게 만듦
        // 
        //    - AccelerationMultiply
        //      ㄴ 반응성 증가 (방향 전환 민감)
        // -------------------------------------------------------


        [SerializeField] float _velocityDrag;
        [SerializeField] float _airAccelerationMultiplier = 3f;
        [SerializeField] float _airSpeedMultiplier = 1.2f;

        // PublicSelfAPI : -------------------------------------------------------

        public bool IsGroundAllowedAsValue => this.IsGroundAllowed.Invoke();
        /// <summary>
        /// Grounded means stable ground; a steep slope counts as air here.
        /// </summary>
        public bool IsGrounded => Owner.Motor.GroundingStatus.IsStableOnGround;
        public bool IsAir => !IsGrounded;

        /// <summary>
        /// NOTE: 경사면 위에 있지만 STABLE(등반 가능각) 하지 않은 상태
        /// </summary>
        /// <returns></returns>
        public bool IsSliding
        {
            get
            {
                var g = Owner.Motor.GroundingStatus;
                return !g.IsStableOnGround && g.FoundAnyGround;
            }
        }

        float GetActualSpeedValue() => Owner.locomotion.GetCurrentMaxSpeed;
        /// <summary>
        /// Air limits scale with the current gait speed. Example: speed 5 gives an air cap of 6 and
        /// an air acceleration of 15/s.
        /// </summary>
        float GetAirSpeedValue() => Owner.locomotion.GetCurrentMaxSpeed * _airSpeedMultiplier;
        float GetAirAccelerationValue() => Owner.locomotion.GetCurrentMaxSpeed * _airAccelerationMultiplier;


        // -------------------------------------------------------
        // LifeCycle: Constructor - BeforeCharacterUpdate - UpdateRotation - UpdateVelocity -
        // AfterCharacterUpdate
        // -------------------------------------------------------
        public override IYuKiMotorCharacter Constructor(YuKimModule owner)
        {
            var source = base.Constructor(owner);

            // NOTE : 서브 모듈
            jump.Constructor(owner);
            crouch.Constructor(owner);
            rotation.Constructor(owner);

            // Crouching needs stable ground, and jumping is blocked while crouched.
            crouch.IsCrouchAllowed.Add(new Atomic.Elements.InlineFunction<bool>(() => IsGrounded));
            jump.IsJumpAllowed.Add(new Atomic.Elements.InlineFunction<bool>(() => crouch.IsCrouching == false));

            return source;
        }


        /// <summary>
        /// NOTE : 
        /// 타이밍 - UpdateRotation => UpdateVelocity
        /// CAUTION
        /// 수정된 movement motor 툴은 Rigidbody 기반 rotate 를 지원하지 않습니다. 
        /// </summary>
        /// <param name="currentRotation"></param>
        /// <param name="deltaTime"></param>
        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            // Runs before UpdateVelocity, so velocity sees the rotation for this frame.
            rotation.UpdateRotation(ref currentRotation, deltaTime);
        }

        /// <summary>
        /// NOTE :
        /// Update 흐름 체크 (UpdateRotation => UpdateVelocity)
        /// Movement Motor 를 통해서 캐릭터를 이동시킵니다.
        /// <b>

        /// CAUTION :
        /// PhysicsMover 에 따라서 캐릭터 위치가 조정될 수 있습니다.
        /// 그렇기에 AfterCharacterUpdate 에 <b>캐릭터 위치를 기록해야 합니다.</b>
        /// </b>
        /// </summary>
        /// <param name="currentVelocity"></param>
        /// <param name="deltaTime"></param>
        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            // Only Standing and Crouching let this component drive velocity; other stances leave
            // it unchanged.
            if (IsStanceCondition() == false)
                return;

            // Ground movement
            if (!Owner.input.InputMoveRequest.Consume(out var rawMoveDirection))
                rawMoveDirection = Vector3.zero;

            // Ground and air steps exclude each other through IsGrounded. Jump comes after gravity
            // so its vertical reset replaces this frame's gravity.
            UpdateVelocityOnGround(rawMoveDirection, ref currentVelocity, deltaTime); // 지면 질주

            // Air movement
            UpdateVelocityOnAir(rawMoveDirection, ref currentVelocity, deltaTime);

            // 공중 중력
            UpdateVelocityGravityInAir(ref currentVelocity, deltaTime);

            // jump; cancelOnGround override
            jump.UpdateVelocity(rawMoveDirection, ref currentVelocity, deltaTime);
            // External forces are added last, on top of the jump.
            Owner.external.ExternalUpdateVelocity(ref currentVelocity, deltaTime);
        }


        public void UpdateVelocityOnGround(Vector3 moveDirection, ref Vector3 currentVelocity, float deltaTime)
        {
            if (IsGrounded == false) return;

            // NOTE : 경사면 속도 보존 (질주)
            float currentMagnitude = currentVelocity.magnitude;
            var groundedNormal = Owner.Motor.GroundingStatus.GroundNormal;
            // Redirects the velocity along the slope while keeping its speed, so going over a
            // crest does not lose speed.
            currentVelocity = Owner.Motor.GetDirectionTangentToSurface(currentVelocity, groundedNormal) * currentMagnitude;

            // Target Velocity
            Vector3 inputRight = Vector3.Cross(moveDirection, Owner.Motor.CharacterUp);
            // A direction along the ground, perpendicular to the input's right axis, so input
            // works on slopes. Its length is the input magnitude times the gait speed.
            Vector3 slopeReadyVelocity = Vector3.Cross(groundedNormal, inputRight).normalized * moveDirection.magnitude * GetActualSpeedValue();

            // NOTE : 가속/감속(default)에 대해서 편차를 설정하는 옵션
            if (_useSeparateSharpness)
            {
                bool sameSide = slopeReadyVelocity.magnitude > currentVelocity.magnitude;
                // Accelerate when the target is faster than the current velocity, otherwise
                // decelerate. Only magnitudes are compared, not direction.
                _defaultSharpness = sameSide ? _accelSharpness : _decelSharpness;
            }

            // NOTE :
            // [그라운드 Lerp]
            currentVelocity = Vector3.Lerp(
                currentVelocity,
                slopeReadyVelocity,
                1f - Mathf.Exp(-1f * _defaultSharpness * deltaTime)
            );
        }

        /// <summary>
        /// Air control adds input acceleration without pushing planar speed past the air cap.
        /// </summary>
        public void UpdateVelocityOnAir(Vector3 moveDirection, ref Vector3 currentVelocity, float deltaTime)
        {
            if (IsAir == false)
                return;

            if (moveDirection.sqrMagnitude > 0.0f)
            {
                // add air acceleration
                Vector3 targetMovementVelocity =
                    moveDirection * (GetAirAccelerationValue() * deltaTime);


                Vector3 planarVelocity = Vector3.ProjectOnPlane(currentVelocity,
                    Owner.Motor.CharacterUp);

                // If moving slower than the max air speed, treat the added velocity as contributing to the
                // speed of movement in the direction of the target move velocity
                if (planarVelocity.magnitude < GetAirSpeedValue())
                {
                    // Make sure the added acceleration is still limited by the max air speed
                    targetMovementVelocity = Vector3.ClampMagnitude(planarVelocity + targetMovementVelocity,
                                                 GetAirSpeedValue()) -
                                             planarVelocity;
                }

                // Otherwise nerf the movement force when it is in the direction of the current planar velocity
                // (prevents air acceleration from allowing the player to exceed max speed)
                else if (Vector3.Dot(planarVelocity, targetMovementVelocity) > 0f)
                    targetMovementVelocity = Vector3.ProjectOnPlane(targetMovementVelocity, planarVelocity.normalized);

                // 슬라이딩 가능한 슬로프에서 슬로프 위로 가속되는 것을 방지
                if (
                    Owner.Motor.GroundingStatus.FoundAnyGround
                    && Vector3.Dot(
                        currentVelocity + targetMovementVelocity,
                        targetMovementVelocity
                    ) > 0.0f)
                {
                    // A horizontal normal pointing into the slope; removing it stops air input
                    // from climbing slopes that are not stable.
                    Vector3 obstructionNormal = Vector3.Cross(
                            Vector3.Cross(Owner.Motor.CharacterUp, Owner.Motor.GroundingStatus.GroundNormal),
                            Owner.Motor.CharacterUp)
                        .normalized;

                    targetMovementVelocity =
                        Vector3.ProjectOnPlane(targetMovementVelocity, obstructionNormal);
                }


                // Apply added velocity
                currentVelocity += targetMovementVelocity;
            }
        }

        public void UpdateVelocityGravityInAir(ref Vector3 currentVelocity, float deltaTime)
        {
            if (IsAir == false) return;

            UpdateVelocityGravityDirty(ref currentVelocity, deltaTime);
        }

        /// <summary>
        /// [NOTE] 공중에서의 큰 중력
        /// </summary>
        /// <param name="currentVelocity"></param>
        /// <param name="deltaTime"></param>
        public void UpdateVelocityGravityDirty(ref Vector3 currentVelocity, float deltaTime)
        {
            currentVelocity += Owner.locomotion.Gravity * deltaTime;
            // Drag divides the velocity by 1 + drag·dt. Example: drag 0.5 at dt 0.02 scales it by
            // about 0.990.
            currentVelocity *= 1f / (1f + (_velocityDrag * deltaTime));
        }


        // [다이렉트 콜 / 참조금지]
        // Boxcast 호출로 가로막히게 되었을 때 응답
        public override void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport)
        {
            // Passed on so the jump component can detect walls it could jump from.
            jump.MovementHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);
        }

        public override void AfterCharacterUpdate(float deltaTime)
        {
            // Jump grace timers are updated before the crouch stand-up check.
            jump.AfterCharacterUpdate(deltaTime);
            crouch.AfterCharacterUpdate(deltaTime);
        }


        public bool IsStanceCondition()
        {
            switch (Owner.locomotion.StanceMode)
            {
                case YuKimStanceMode.Standing:
                case YuKimStanceMode.Crouching:
                    return true;
            }

            return false;
        }
    }
}
