#nullable disable
using System.Collections.Generic;
using Solbetor.Common;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Solbetor.Kinematic.Character
{
    public sealed class YuKiPlayerBehaviour
    {
        private const float FollowSmooth = 0.15f;
        private YuKiCamera _camera;
        private YuKiCharacter _character;
        
        
        private Transform _virtualAimPoint;
        
        
        private YuKiPlayerPhysicsMover _physicsMover;

        private Vector3 _followTarget;
        private Vector3 _followVelocity;
        private bool _isFollowTransition;
        
        private const float AimSmoothTime = 0.05f;
        private Vector3 _aimVelocity;

        private YuKiWeaponType _pendingWeapon;
        private bool _hasPendingWeapon;

        public void Init(
            Transform playerRoot,
            YuKiCamera camera,
            YuKiCharacter character)
        {
            _camera = camera;
            _character = character;
            
            _virtualAimPoint =
                TaltaLorGoHelper.CreateGo<Transform>(playerRoot, "YuKiVirtualAimPoint");
            _virtualAimPoint.gameObject.AddComponent<YuKiVirtualAimPoint>();
            
            _physicsMover = new YuKiPlayerPhysicsMover(_camera, _character);

            _camera.SetFollowTransformPoint(character.VirtualFollowPoint);
            
#if !UNITY_SERVER
            //Ignore the character's colliders to avoid camera obstructions
            _camera.IgnoredColliders.AddRange(_character.CollisionModule.GetIgnoredColliders());
#endif

            _character.OnWeaponChanged += OnWeaponChanged;

        }

       

        private bool IsCursorActive()
            => _camera.Config.cameraViewMode == YuKiCameraViewMode.TopDown &&
               _character.Config.orientationMethod == YuKiOrientationMethod.TowardsLook &&
               !_camera.Config.canRotate;

        private bool IsAimMode()
            => _character.Config.orientationMethod == YuKiOrientationMethod.TowardsLook &&
               _camera.Config.cameraViewMode != YuKiCameraViewMode.TopDown;
        
        private bool
            ShouldUseAimFollow() // virtual point did follow to follow point with anim, and only apply in three person
            => _character.Config.orientationMethod == YuKiOrientationMethod.TowardsLook &&
               _camera.Config.cameraViewMode == YuKiCameraViewMode.ThirdPerson;
        
        public void CalculateMovementAndLookVectors(
            Vector2 moveInput,
            Vector2 lookInput,
            ref Vector3 moveVector,
            ref Vector3 lookVector)
        {
            var rawMove = Vector3.ClampMagnitude(new Vector3(moveInput.x, 0f, moveInput.y), 1f);
            var camForward = Vector3.ProjectOnPlane(_camera.transform.rotation * Vector3.forward,
                _character.Motor.CharacterUp).normalized;

            if (camForward.sqrMagnitude == 0f)
            {
                camForward = Vector3.ProjectOnPlane(_camera.transform.rotation * Vector3.up,
                    _character.Motor.CharacterUp).normalized;
            }

            var rotEuler = Quaternion.LookRotation(camForward, _character.Motor.CharacterUp);

            moveVector = rotEuler * rawMove;

            //Cursor
            if (IsCursorActive())
            {
                if (TaltaLorInputExtensions.IsGamepadAnyPressed())
                {
                    lookVector = new Vector3(lookInput.x, 0, lookInput.y);
                    return;
                }

                if (TaltaLorInputExtensions.IsKeyboardMouseAnyPressed())
                {
                    if (TryGetMouseLookDirection(out var mouseLook))
                    {
                        lookVector = mouseLook;
                        return;
                    }

                    //Fallback KBM
                }
            }

            lookVector = _character.RotationModule.GetLookInput(camForward, moveVector);
        }

        private bool TryGetMouseLookDirection(out Vector3 direction)
        {
            var ray = _camera.CameraAttached
                .ScreenPointToRay(Mouse.current.position.ReadValue());

            var plane = new Plane(Vector3.up, _character.transform.position);
            if (plane.Raycast(ray, out var enter))
            {
                direction = (ray.GetPoint(enter) - _character.transform.position);
                direction.y = 0;
                direction.Normalize();
                return true;
            }
            
            direction = default;
            return false;
        }

        public void HandleCharacterInput(YuKiCharacterInputs inputs)
        {
            // Crouching
            _character.CrouchModule.SetCrouchInput(inputs.IsCrouchDown, inputs.IsCrouchUp);

            // Jumping input
            _character.JumpModule.SetJumpInput(inputs.IsJumpDown);

            // Director
            _character.MovementModule.SetMoveDirection(inputs.MoveVector, inputs.IsSprintDown, inputs.IsWalkDown);
            _character.RotationModule.SetRotateDirection(inputs.LookVector);

            if (inputs.IsAttackPrimaryPressed)
                _character.WeaponModule.AttackPrimary();
            if (inputs.IsAttackSecondaryDown)
                _character.WeaponModule.AttackSecondary();
        }

        public void HandleCameraLateUpdateInput(Vector2 lookInput, float zoomInput, float deltaTime)
        {
            _physicsMover.LateTick(deltaTime);
            HandleCameraLateUpdateInputExternal(_camera, lookInput, zoomInput, deltaTime);
            
            UpdateFollowPoint();
            UpdateVirtualAim();
        }

        public static void HandleCameraLateUpdateInputExternal(YuKiCamera camera, Vector2 lookInput, float zoomInput,
            float deltaTime)
        {
            var zoom = Application.isFocused ? zoomInput : 0;
            var look = camera.Config.canRotate && Application.isFocused
                ? new Vector3(lookInput.x, lookInput.y, 0f)
                : Vector3.zero;
            camera.ExternalLateUpdate(deltaTime, zoom, look);
            
            camera.CrosshairNoneView.ScaleCrosshairByZoomNormalized(camera.ZoomNormalized);
            camera.CrosshairWeaponView.ScaleCrosshairByZoomNormalized(camera.ZoomNormalized);
        }

        


        private void OnWeaponChanged(YuKiWeaponType type)
        {
            var config = _character.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo;
            
            _followTarget = ShouldUseAimFollow()
                ? config.aimFollowPoint
                : config.followPoint;

            _pendingWeapon = type;
            _hasPendingWeapon = true;

            _isFollowTransition = true;
        }

        private void ApplyWeaponChange(YuKiWeaponType type)
        {
            var aim = IsAimMode();

            _character.WeaponModule.LookAtTargetTransform =
                type == YuKiWeaponType.Shoot && aim ? _virtualAimPoint : null;

            if (type == YuKiWeaponType.Shoot && aim)
            {
                _camera.CrosshairWeaponView.Show();
                _camera.CrosshairNoneView.Hide();
            }
            else
            {
                _camera.CrosshairWeaponView.Hide();
                _camera.CrosshairNoneView.Show();
            }
        }


        //Update Method
        private void UpdateFollowPoint()
        {
            if (!_isFollowTransition) return;

            var followPoint =
                _character.VirtualFollowPoint;

            followPoint.localPosition =
                Vector3.SmoothDamp(
                    followPoint.localPosition,
                    _followTarget,
                    ref _followVelocity,
                    FollowSmooth);

            if ((followPoint.localPosition - _followTarget).sqrMagnitude <= 0.0001f)
            {
                followPoint.localPosition = _followTarget;
                _isFollowTransition = false;
                if (_hasPendingWeapon)
                {
                    ApplyWeaponChange(_pendingWeapon);
                    _hasPendingWeapon = false;
                }
                
            }
        }
        private void UpdateVirtualAim()
        {
            if (!IsAimMode()) return;

            Vector3 aimTarget;

            
            var ray = new Ray(
                _camera.CameraAttached.transform.position,
                _camera.CameraAttached.transform.forward);

            if (Physics.Raycast(
                    ray,
                    out var hit,
                    _camera.Config.cameraRayCastMaxDistance,
                    ~0,
                    QueryTriggerInteraction.Ignore))
            {
                aimTarget = hit.point;
            }
            else
            {
                var origin = _character.transform.position;
                var camPos = _camera.transform.position;

                var toChar = origin - camPos;
                var camForward = _camera.transform.forward;
                var onPlane = Vector3.ProjectOnPlane(toChar, camForward);

                var offset = onPlane.magnitude;

                aimTarget = origin + camForward *
                    (_camera.Config.cameraRayCastMaxDistance + offset);
            }

            _virtualAimPoint.position =
                Vector3.SmoothDamp(
                
                    _virtualAimPoint.position,
                    aimTarget,
                    ref _aimVelocity,
                    AimSmoothTime
                );
        }
       

        public void Dispose()
        {
            _character.OnWeaponChanged -= OnWeaponChanged;
        }
    }
}
