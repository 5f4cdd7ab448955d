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
    public sealed class YuKimCrouchComponent : YuKimBaseComponent
    {
        /// <summary>
        /// Ground adds "is grounded" here, so crouching can only start on stable ground.
        /// </summary>
        public Atomic.Elements.IExpression<bool> IsCrouchAllowed = new Atomic.Elements.AndExpression(4);

        // NOTE : 실제 플레이어 콜라이더 높이
        [SerializeField] float _standingHeight = 2.0f;
        [SerializeField] float _crouchingHeight = 1.2f;

        // NOTE : 지금 앉은 상태인지, 머리 위에 장애물이 있어 못 일어나는 상태?
        bool _shouldBeCrouching;
        /// <summary>
        /// _shouldBeCrouching is what the input wants; _isCrouching is the real state, which can
        /// stay true while something overhead blocks standing up.
        /// </summary>
        bool _isCrouching;

        /// <summary>
        /// A fixed buffer for the overlap query; any hit beyond 8 is not reported, but one hit is
        /// enough to block standing.
        /// </summary>
        readonly Collider[] _probedColliders = new Collider[8];

        // IsCrouching 장애물 테스트, 엎드린 상태 체크
        // NOTE :
        // CharacterUpdate => UpdatePhase1 - 상태계산(Overlap, Sweep, Depenetration...)
        // CharacterUpdate => UpdatePhase2 - 실제 이동

        // NOTE : 읽기전용입니다. - 숨겨서 사용하지 마십시오.
        public bool IsCrouchAllowedAsValue => this.IsCrouchAllowed.Invoke();
        public bool IsCrouching => _isCrouching;

        // -------------------------------------------------------
        // Lifecycle
        // -------------------------------------------------------
        public override IYuKiMotorCharacter Constructor(YuKimModule owner)
        {
            var source = base.Constructor(owner);

            // Sets the capsule to match the stance the character starts in.
            UpdateStanceMode(); // NOTE : 로컬 갱신
            return source;
        }

        public void SetCrouchInput(bool crouchDown, bool crouchUp)
        {
            // While crouching is disallowed, for example in the air, key presses are dropped, not
            // queued; a release still clears the wish to crouch.
            if (this.IsCrouchAllowed.Invoke() == false)
            {
                if (crouchUp)
                    _shouldBeCrouching = false;
                return;
            }

            if (crouchDown)
            {
                _shouldBeCrouching = true;

                // Crouch is entered right away; standing up is deferred to AfterCharacterUpdate so
                // it can check headroom.
                if (!_isCrouching)
                {
                    _isCrouching = true;
                    SetCrouched();
                    Owner.locomotion.NewStanceMode(YuKimStanceMode.Crouching);
                }
            }
            else if (crouchUp)
            {
                // Only releases the wish to crouch; the actual stand-up happens in
                // AfterCharacterUpdate.
                _shouldBeCrouching = false;
            }
        }

        void SetCrouched()
        {
            Owner.Motor.SetCapsuleDimensions(
                Owner.Motor.settings.capsuleRadius,
                _crouchingHeight
            );

            // StanceUpdate may apply the stance's own capsule from config after this explicit
            // height.
            Owner.locomotion.StanceUpdate();
        }

        void SetUnCrouched()
        {
            Owner.Motor.SetCapsuleDimensions(
                Owner.Motor.settings.capsuleRadius,
                _standingHeight
            );
        }

        void UpdateStanceMode()
        {
            if (Owner.locomotion.StanceMode == YuKimStanceMode.Crouching)
            {
                SetCrouched();
                return;
            }

            SetUnCrouched();
        }

        // NOTE :
        // Motor 의 Flow 구조 update 된 뒤에 적용됩니다.
        // 때문에 AfterCharacterUpdate 에서 작업해야합니다.
        public override void AfterCharacterUpdate(float deltaTime)
        {
            // Standing up is tried every frame until it works, so the character rises as soon as
            // the overhead space clears.
            if (_isCrouching && !_shouldBeCrouching)
            {
                // 실제 스탠드를 바꿔 충돌 체크를 시도
                SetUnCrouched();

                // 머리 위 장애물 충돌 체크
                if (Owner.Motor.CharacterOverlap(
                    Owner.Motor.TransientPosition,
                    Owner.Motor.TransientRotation,
                    _probedColliders,
                    Owner.Motor.ColliderLayers,
                    QueryTriggerInteraction.Ignore,
                    0f) > 0)
                {
                    // 머리 위에 뭔가 있으니 다시 앉은 상태로 되돌림
                    SetCrouched();
                }
                else
                {
                    // 장애물 없으니 완전히 일어남
                    _isCrouching = false;

                    // 로코모션 포지션 이전
                    Owner.locomotion.NewStanceMode(YuKimStanceMode.Standing);
                }
            }
        }

        public void OnStanceEnter(int newStanceMode, int prevStanceMode)
        {
        }

        public void OnStanceExit(int newStanceMode, int prevStanceMode)
        {
            // Entering Swimming clears the crouch state so it will not try to stand up later.
            if (newStanceMode == YuKimStanceMode.Swimming)
            {
                _shouldBeCrouching = false;
                _isCrouching = false;
            }
        }
    }
}
