/*
 * Forwards the move vector, look vector and aim-hold flag from YuInInput.PlayerDefault to the base
 * fly-camera input overrides, and each frame pushes them to the view while its object is active.
 */
using UnityEngine;

namespace Solbetor.ExtInput
{
    /// <summary>이동/회전에 Vector2 를 사용하는 플레이어 컨트롤러에 사용된다.</summary>
    public sealed class YuInFlyCameraInput : Core.TaltaLorFlyCameraInput
    {
        [SerializeField] private YuInFlyCameraInputView _view;

        private void Update()
        {
            if(_view.gameObject.activeSelf == true)
            {
                _view.UpdateColor(YuInInput.PlayerDefault.MoveVector, YuInInput.PlayerDefault.LookVector, YuInInput.PlayerDefault.IsAimCameraHold);
            }
        }

        public override bool IsAimCameraHold()
        {
            return YuInInput.PlayerDefault.IsAimCameraHold;
        }

        public override Vector2 GetMoveVector()
        {
            return YuInInput.PlayerDefault.MoveVector;
        }

        public override Vector2 GetLookVector(float rotateSensitive)
        {
            // A look vector of (2, -1) at sensitivity 0.5 returns (1, -0.5).
            return YuInInput.PlayerDefault.LookVector * rotateSensitive;
        }
    }
}
