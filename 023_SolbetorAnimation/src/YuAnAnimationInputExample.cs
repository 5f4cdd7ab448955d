/*
 * Drives a character each frame from player input, relative to the main camera, and then feeds the
 * resulting motion to the Animator. Start switches the TransformMover to external updates, so
 * Update first sets its look direction, move direction and target speed and only then calls
 * ExternalUpdate. LateUpdate then reads the mover's velocity and writes blend values from the
 * override's Config into the locomotion parameters. Turning off _usePlayerInput hands the mover
 * back to its own update.
 */
using Solbetor.Core;
using Solbetor.ExtInput;
using UnityEngine;

namespace Solbetor.Animation
{
    /// <summary>
    /// 入力 → 移動 → アニメーション更新の順に処理するサンプル。
    /// </summary>
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(YuAnAnimationOverride))]
    [RequireComponent(typeof(TaltaLorTransformMover))]
    public sealed class YuAnAnimationInputExample : TaltaLorMonoBehaviour
    {
        private YuInPlayerInput _playerInput;
        private Transform _cameraTransform;

        private Animator _animator;
        private YuAnAnimationOverride _animationOverride;
        private TaltaLorTransformMover _transformMover;

        [Space(15)]
        [SerializeField] private bool _usePlayerInput = true;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _animationOverride = GetComponent<YuAnAnimationOverride>();
            _transformMover = GetComponent<TaltaLorTransformMover>();
        }

        private void Start()
        {
            if (!enabled) return;

            _transformMover.UseExternalUpdate = true;

            // Without a main camera _cameraTransform stays null, and Update then returns before
            // touching the mover.
            _cameraTransform = Camera.main?.transform;
            _playerInput = YuInInput.PlayerDefault;
        }

        private void Update()
        {
            // Uses Unity's object truth test, so a destroyed camera transform also stops input
            // processing.
            if (!_cameraTransform) return;
            if (!_usePlayerInput)
            {
                _transformMover.UseExternalUpdate = false;
                return;
            }

            // カメラ方向を基準に入力を移動方向へ変換する。
            var moveInput = _playerInput.MoveVector;
            var camFwd = _cameraTransform.forward;
            var camRight = _cameraTransform.right;
            // Zeroing y and renormalising keeps movement on the horizontal plane at full length
            // even when the camera tilts; if the camera looks straight down, Normalize leaves a
            // zero vector.
            camFwd.y = 0f;
            camRight.y = 0f;
            camFwd.Normalize();
            camRight.Normalize();

            // Example: stick (0, 1) gives camFwd, and (1, 1) gives camRight + camFwd, a diagonal
            // of length about 1.41.
            var moveDir = camRight * moveInput.x + camFwd * moveInput.y;

            // While aim is held the character faces the camera's forward and can strafe, otherwise
            // it faces where it moves.
            var lookDir = _playerInput.IsAimCameraHold
                ? camFwd
                : moveDir;

            _transformMover.LookDirection = lookDir;
            _transformMover.SetMoveDirection(moveDir);
            _transformMover.SetTargetSpeed(_animationOverride.Config
                .CalculateTargetSpeed(moveDir, _transformMover.LookDirection, _playerInput.IsSprintHold, _playerInput.IsWalkHold)
                );
            // Must come after the three setters so this frame's move uses the values just set.
            _transformMover.ExternalUpdate();
        }

        private void LateUpdate()
        {
            // LateUpdate runs after every Update, so the animator sees this frame's velocity; the
            // local version is in the character's own axes.
            AfterCharacterUpdate(_animator, _transformMover.Velocity, transform.InverseTransformDirection(_transformMover.Velocity));
        }

        /// <summary>
        /// The default indices of 0 match the Standing stance and Default sprint mode.
        /// </summary>
        private void AfterCharacterUpdate(
            Animator animator,
            Vector3 velocity,
            Vector3 localVelocity,
            int stanceIndex = 0,
            int idleIndex = 0,
            int sprintMode = 0)
        {
            var animationState = _animationOverride.Config.CalcAnimationState(_transformMover.RotationMode, velocity, localVelocity);

            animator.SetFloat(YuAnLocomotionParams.RotationMode, (float)animationState.RotationMode);
            animator.SetFloat(YuAnLocomotionParams.StanceMode, stanceIndex);
            animator.SetFloat(YuAnLocomotionParams.IdleIndex, idleIndex);
            animator.SetFloat(YuAnLocomotionParams.SprintMode, sprintMode);
            // The damped overload is called with a damp time of 0.
            animator.SetFloat(YuAnLocomotionParams.VelocityBlend, animationState.VelocityBlend, 0, Time.deltaTime);
            animator.SetFloat(YuAnLocomotionParams.LookingBlendX, animationState.LookingBlend.x, 0, Time.deltaTime);
            animator.SetFloat(YuAnLocomotionParams.LookingBlendY, animationState.LookingBlend.y, 0, Time.deltaTime);
        }
    }
}
