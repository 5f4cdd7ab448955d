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
    public sealed class YuKimJumpComponent : YuKimBaseComponent
    {
        public readonly Atomic.Elements.IExpression<bool> IsJumpAllowed = new Atomic.Elements.AndExpression(4);

        /// <summary>
        /// Vertical speed the jump sets; any existing upward or downward speed is replaced, not
        /// added to.
        /// </summary>
        [SerializeField] float _jumpUpSpeed = 7.5f; // 위로 치는 속도

        [SerializeField] bool _allowJumpingWhenSliding; // 슬라이딩 중에 점프 가능 여부

        // NOTE :
        // 높은 값은 시간 초과 시 슬라이딩 중 점프를 시도합니다. 낮은 값은 일정한 길이만큼 슬라이딩 경사면을 허용하지 않을 수 있습니다.
        [SerializeField] float _jumpPreGroundingGraceTime = 0.1f;
        /// <summary>
        /// Pre-grounding keeps a jump press alive before landing; post-grounding still allows a
        /// jump shortly after leaving the ground.
        /// </summary>
        [SerializeField] float _jumpPostGroundingGraceTime = 0.1f;

        // ----------------------------------------
        // Wall Jump
        // ----------------------------------------
        [SerializeField]
        bool _allowWallJump;


        // 점프 시 플레이어가 눌려있는 방향으로 약간 가속
        [SerializeField]
        float _jumpScalableForwardSpeed;

        [SerializeField] bool _allowDoubleJump; // 이단 점프


        bool _jumpRequested;
        bool _jumpConsumed;
        bool _jumpedThisFrame;

        /// <summary>
        /// Starts at infinity so no request counts as recent before the first press.
        /// </summary>
        float _timeSinceJumpRequested = Mathf.Infinity;
        float _timeSinceLastAbleToJump;


        // ----------------------------------------
        // Local Runtime (Internal State)
        // ----------------------------------------
        bool _doubleJumpConsumed;

        bool _canWallJump;
        Vector3 _wallJumpNormal;
        public bool IsJumpAllowedAsValue => this.IsJumpAllowed.Invoke();

        // NOTE : 점프에 관한 매서드
        public void SetJumpInput(bool jumpDown)
        {
            if (this.IsJumpAllowed.Invoke() == false)
                return;

            if (jumpDown == false)
                return;

            // Only presses set a request; releasing does not cancel one.
            _timeSinceJumpRequested = 0;
            _jumpRequested = true;
        }


        /// <summary>
        /// NOTE : 점프 기능
        /// </summary>
        /// <param name="moveDirection"></param>
        /// <param name="currentVelocity"></param>
        /// <param name="deltaTime"></param>
        public void UpdateVelocity(Vector3 moveDirection, ref Vector3 currentVelocity, float deltaTime)
        {
            // Cleared each frame so the landing reset in AfterCharacterUpdate can tell whether
            // this frame was a jump.
            _jumpedThisFrame = false;
            _timeSinceJumpRequested += deltaTime;

            if (_jumpRequested)
            {
                // 더블 점프
                if (_allowDoubleJump && _jumpConsumed && _doubleJumpConsumed == false)
                {
                    // A double jump happens only in the air and only after the first jump was
                    // used.
                    bool isGroundingStatus = _allowJumpingWhenSliding
                        ? Owner.Motor.GroundingStatus.FoundAnyGround
                        : Owner.Motor.GroundingStatus.IsStableOnGround;

                    if (isGroundingStatus == false)
                    {
                        // Keeps ground snapping from pulling the character back down for 0.1 s.
                        Owner.Motor.ForceUnGround(0.1f);
                        currentVelocity += (Owner.Motor.CharacterUp * _jumpUpSpeed) -
                                           Vector3.Project(currentVelocity, Owner.Motor.CharacterUp);

                        _jumpRequested = false;
                        _doubleJumpConsumed = true;
                        _jumpedThisFrame = true;
                    }
                }


                // 사용자 오버라이드 및 요청에 따라 평균적인 점프 계산과 플레이어 오버라이드 체크를 확인
                if (_canWallJump || !_jumpConsumed && ((_allowJumpingWhenSliding
                        ? Owner.Motor.GroundingStatus.FoundAnyGround
                        : Owner.Motor.GroundingStatus.IsStableOnGround) ||
                                                       _timeSinceLastAbleToJump <= _jumpPostGroundingGraceTime))
                {
                    // Calculate jump direction before ungrounding
                    Vector3 jumpDirection = Owner.Motor.CharacterUp;

                    if (_canWallJump)
                    {
                        // A wall jump goes up and away from the wall; the direction is not
                        // normalized, so it gets more speed than a flat jump.
                        jumpDirection = _wallJumpNormal + Owner.Motor.CharacterUp;
                    }
                    else if (Owner.Motor.GroundingStatus.FoundAnyGround && !Owner.Motor.GroundingStatus.IsStableOnGround)
                    {
                        // On unstable ground the jump pushes along the surface normal, away from
                        // the slope.
                        jumpDirection = Owner.Motor.GroundingStatus.GroundNormal;
                    }

                    // Makes the character skip ground probing/snapping on its next update.
                    // If this line weren't here, the character would remain snapped to the ground when trying to jump. Try commenting this line out and see.
                    Owner.Motor.ForceUnGround(0.1f);

                    // Add to the return velocity and reset jump state
                    currentVelocity += (jumpDirection * _jumpUpSpeed) -
                                       Vector3.Project(currentVelocity, Owner.Motor.CharacterUp);
                    // Adds a forward push in the input direction, scaled by the input's length.
                    currentVelocity += (moveDirection * _jumpScalableForwardSpeed);
                    _jumpRequested = false;
                    _jumpConsumed = true;
                    _jumpedThisFrame = true;
                }
            }

            // Reset wall jump
            _canWallJump = false;
        }

        /// <summary>
        /// Must run after the motor has updated grounding so the reset sees this frame's landing.
        /// </summary>
        public override void AfterCharacterUpdate(float deltaTime)
        {
            // Handle jump-related values
            {
                // Handle jumping pre-ground grace period
                if (_jumpRequested && _timeSinceJumpRequested > _jumpPreGroundingGraceTime)
                {
                    _jumpRequested = false;
                }

                if (_allowJumpingWhenSliding
                        ? Owner.Motor.GroundingStatus.FoundAnyGround
                        : Owner.Motor.GroundingStatus.IsStableOnGround)
                {
                    // If we're on a ground surface, reset jumping values
                    if (!_jumpedThisFrame)
                    {
                        _doubleJumpConsumed = false;
                        _jumpConsumed = false;
                    }

                    // Reset while able to jump, so the post-grounding grace counts from the moment
                    // the character leaves the ground.
                    _timeSinceLastAbleToJump = 0f;
                }
                else
                {
                    // Keep track of time since we were last able to jump (for grace period)
                    _timeSinceLastAbleToJump += deltaTime;
                }
            }
        }

        #region NOTE : Not a Reference

        /// <summary>
        /// Only unstable hits while not on stable ground allow a wall jump; the flag lasts for one
        /// UpdateVelocity.
        /// </summary>
        public override void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport)
        {
            if (_allowWallJump && !Owner.Motor.GroundingStatus.IsStableOnGround && !hitStabilityReport.IsStable)
            {
                _canWallJump = true;
                _wallJumpNormal = hitNormal;
            }
        }

        #endregion
    }
}
