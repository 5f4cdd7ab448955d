/*
 * Per-frame driver that gathers player input and pushes it to a character and a camera. Update
 * asks the subclass for custom input, then fills fresh motor and camera input structs through the
 * abstract hooks and hands them to _character and _camera. LateUpdate then advances the camera
 * mover and the camera, in that order. Subclasses must assign _camera and _character and call
 * InitCameraMover before OnEnable and LateUpdate run, because those methods use these fields
 * without checks.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Motor
{
    public abstract class YuKimBasePlayer : TaltaLorMonoBehaviour
    {
        protected IYuKimCamera _camera;
        protected IYuKimCharacter _character;
        private YuKimCameraMoverBehaviour _cameraMover;

        protected abstract void UpdateCustomInput(float deltaTime);
        protected abstract void UpdateMotorInputs(ref YuKimMotorInputs motorInputs, float deltaTime);
        protected abstract void UpdateCameraInputs(ref YuKimCameraInputs cameraInputs, float deltaTime);

        protected void InitCameraMover()
        {
            _cameraMover = new YuKimCameraMoverBehaviour(_camera, _character);
        }

        protected virtual void OnEnable()
        {
            _camera.SetTrackingTarget(_character);
        }

        // ★ 핵심: YuKimBasePlayer는 InputTick(Update)을 수행합니다.
        private void Update()
        {
            var deltaTime = Time.deltaTime;
            UpdateCustomInput(deltaTime);

            // A new zeroed struct is made every frame, so any input the subclass leaves unset this
            // frame reads as its default.
            var motorInputs = new YuKimMotorInputs();
            UpdateMotorInputs(ref motorInputs, deltaTime);
            _character.SetMotorInput(ref motorInputs, deltaTime);

            var cameraInputs = new YuKimCameraInputs();
            UpdateCameraInputs(ref cameraInputs, deltaTime);
            _camera.SetCameraInput(cameraInputs, deltaTime);
        }

        private void LateUpdate()
        {
            var deltaTime = Time.deltaTime;
            _cameraMover.LateTick(deltaTime);
            _camera.LateTick(deltaTime);
        }
    }
}
