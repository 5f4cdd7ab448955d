/*
 * Owns the character's stance mode, gravity and resolved gait mode. Each update it turns the
 * desired gait into the actual gait, taking stance, rotation mode, swim state and quantized move
 * input into account. Config lookups then combine rotation mode, stance and gait to produce
 * maximum speeds. A stance change runs the old stance's exit action, then the new stance's enter
 * action (these are tables built in Constructor, wired to the crouch, swim and noClip components),
 * then reapplies the capsule and camera tracking, and finally raises OnStanceModeChanged.
 * Constructor must run before any stance change, because both tables are created there.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    [System.Serializable]
    public class YuKimLocomotionComponent : YuKimBaseComponent
    {
        // -------------------------------------------------------
        // Fields
        // -------------------------------------------------------
        [TaltaLorInlineScriptableObject] [SerializeField]
        YuKimLocomotionConfig _config;

        /// <summary>
        /// The ground component adds this vector, scaled by deltaTime, to the velocity on every
        /// airborne step.
        /// </summary>
        [SerializeField] Vector3 _gravity = new(0f, -30f, 0f);
        [SerializeField] Transform _cameraTracking;
        /// <summary>
        /// This is only a request; GaitMode is the value actually used, and it is derived from this
        /// one in ResolveGaitMode.
        /// </summary>
        [SerializeField] YuKimGaitMode _desiredGaitMode = YuKimGaitMode.Running;

        /// NOTE : 스탠스 모드
        [SerializeField] int _stanceMode = YuKimStanceMode.Standing;
        /// <summary>
        /// Starts as None and changes only when NewStanceMode performs a real transition.
        /// </summary>
        public int PrevStanceMode { get; private set; } = YuKimStanceMode.None;


        /// <summary>
        /// Lazily filled cache of the gravity direction; the Gravity setter refreshes it.
        /// </summary>
        Vector3? _gravityNormalizedCached;

        // -------------------------------------------------------
        // Properties
        //
        // -------------------------------------------------------
        public Transform CameraTracking => _cameraTracking;
        /// <summary>
        /// Writes the same field as SetDesiredGaitMode. The change takes effect at the next
        /// BeforeCharacterUpdate.
        /// </summary>
        public YuKimGaitMode DesiredGaitMode { get => _desiredGaitMode; set => _desiredGaitMode = value; }
        /// <summary>
        /// Assigned only in Constructor and in BeforeCharacterUpdate.
        /// </summary>
        public YuKimGaitMode GaitMode { get; private set; }

        IEnumerable<ValueDropdownItem<int>> GetStanceModeAsDropdown() => YuKimStanceMode.GetStanceModeAsDropdown();
        public int StanceMode => _stanceMode; // 스탠스 모드?

        // NOTE : 중력 벡터는 업데이트만 되고 있습니다. 벡터 그라운드 체크는 기본으로 진행하므로 사용처?
        public Vector3 GravityNormalizedCached()
        {
            _gravityNormalizedCached ??= _gravity.normalized;
            return _gravityNormalizedCached.Value;
        }

        public Vector3 Gravity
        {
            get => _gravity;
            set
            {
                _gravity = value;
                _gravityNormalizedCached = value.normalized;
            }
        }

        YuKimRotationMode RotationMode => Owner.ground.rotation.RotationMode;
        /// <summary>
        /// GetCurrentMaxSpeed uses the resolved GaitMode, while GetMaxSpeedFor accepts any gait so
        /// callers can query each gait's ceiling.
        /// </summary>
        public float GetCurrentMaxSpeed => _config.GetGaitSpeed(RotationMode, StanceMode, GaitMode);
        public float GetMaxSpeedFor(YuKimGaitMode gaitMode) => _config.GetGaitSpeed(Owner.ground.rotation.RotationMode, StanceMode, gaitMode);

        // NOTE : 중앙 제어 함수
        public void StanceUpdate()
        {
            // Resizes the motor capsule and moves the camera tracking target for the current
            // stance. It runs on every stance change and in Enable.
            _config.StanceCapsuleApply(StanceMode, Owner.Motor);
            _config.StanceCameraTrackingApply(StanceMode, _cameraTracking);
        }


        // -------------------------------------------------------
        // NOTE
        // 상태별 액션 실행 테이블  
        // 매번 new Action 생성 방지 + 메서드 호출 오버헤드 최소화.
        // -------------------------------------------------------
        Dictionary<int, Action> _onEnterMap;
        Dictionary<int, Action> _onExitMap;

        // -------------------------------------------------------
        // Lifecycle
        // -------------------------------------------------------
        public override IYuKiMotorCharacter Constructor(YuKimModule owner)
        {
            var source = base.Constructor(owner);

            GaitMode = ResolveGaitMode(_desiredGaitMode);

            // Standing has no entry in either table, so entering or leaving it triggers no
            // callback.
            _onEnterMap = new Dictionary<int, Action>
            {
                { YuKimStanceMode.Crouching, () => Owner.ground.crouch.OnStanceEnter(StanceMode, PrevStanceMode) },
                { YuKimStanceMode.Swimming, () => Owner.swim.OnStanceEnter() },
                { YuKimStanceMode.NoClip, () => Owner.noClip.OnStanceEnter() }
            };

            _onExitMap = new Dictionary<int, Action>
            {
                { YuKimStanceMode.Crouching, () => Owner.ground.crouch.OnStanceExit(StanceMode, PrevStanceMode) },
                { YuKimStanceMode.Swimming, () => Owner.swim.OnStanceExit() },
                { YuKimStanceMode.NoClip, () => Owner.noClip.OnStanceExit() }
            };

            return source;
        }

        public override void BeforeCharacterUpdate(float deltaTime)
        {
            GaitMode = ResolveGaitMode(_desiredGaitMode);
        }


        public void SetDesiredGaitMode(YuKimGaitMode newGaitMode)
        {
            _desiredGaitMode = newGaitMode;
        }

        public void NewStanceMode(int newStanceMode)
        {
            // Setting the stance the character is already in does nothing: no callbacks run and no
            // event is raised.
            if (StanceMode == newStanceMode) return;

            // Both callbacks see the new StanceMode and the old one as PrevStanceMode.
            int oldStanceMode = StanceMode;
            _stanceMode = newStanceMode;
            PrevStanceMode = oldStanceMode;
            // The exit action for the old stance runs before the enter action for the new one. For
            // example, going from Crouching to Swimming runs the crouch exit action, which clears
            // the crouch state, before swim's OnStanceEnter.
            OnStanceExit(oldStanceMode);
            OnStanceEnter(newStanceMode);

            // The event is raised after StanceUpdate, so listeners see the capsule and camera
            // already adjusted.
            DoStanceModeChanged(newStanceMode, oldStanceMode);
        }

        void DoStanceModeChanged(int newStanceMode, int prevStanceMode)
        {
            StanceUpdate();
            Owner.events.OnStanceModeChanged.Invoke(newStanceMode, prevStanceMode);
        }

        // -------------------------------------------------------
        // NOTE : Stance 별 액션 테이블
        // -------------------------------------------------------
        void OnStanceEnter(int mode)
        {
            if (_onEnterMap.TryGetValue(mode, out var act)) act.Invoke();
        }

        void OnStanceExit(int mode)
        {
            if (_onExitMap.TryGetValue(mode, out var act)) act.Invoke();
        }


        // -------------------------------------------------------
        // Gait Resolve
        // -------------------------------------------------------


        YuKimGaitMode ResolveGaitMode(YuKimGaitMode desired)
        {
            switch (StanceMode)
            {
                case YuKimStanceMode.Standing:
                case YuKimStanceMode.Swimming:
                {
                    // Aiming forces Walking whatever gait was requested.
                    if (Owner.ground.rotation.RotationMode == YuKimRotationMode.Aiming)
                        return YuKimGaitMode.Walking;

                    if (StanceMode == YuKimStanceMode.Swimming && Owner.swim.IsUnderWater)
                        return YuKimGaitMode.Walking;

                    if (desired == YuKimGaitMode.Sprinting)
                    {
                        // Sprinting is kept only when the quantized input is straight forward (y ≥
                        // 1 and x = 0) or there is no input at all; for example, input (0.5, 1)
                        // falls back to Running.
                        var moveInput = Owner.input.CachedMotorInputStruct.CalcMoveInput;
                        var canSprint =
                            (moveInput.y >= 1f && moveInput.x == 0f)
                            || moveInput == Vector2.zero;

                        return canSprint ? desired : YuKimGaitMode.Running;
                    }

                    return desired;
                }

                // Crouching always resolves to Walking.
                case YuKimStanceMode.Crouching:
                    // SLopeSpeed 값이 높으면 굴러가는 문제가 생길 수 있어 강제로 Off.
                    return YuKimGaitMode.Walking;
            }

            // Stances with no case here, such as NoClip, keep the desired gait unchanged.
            return desired;
        }


        public override void Enable()
        {
            base.Enable();
            // Reapplies the current stance's capsule and camera tracking whenever the component is
            // enabled.
            StanceUpdate();
        }
    }
}
