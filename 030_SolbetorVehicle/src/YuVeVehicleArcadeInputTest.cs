/*
 * Drives the arcade engine from player input in a test scene. Awake caches the main camera and
 * seeds a state tracker with the engine's input-enabled flag, and Update passes the current flag
 * to the tracker each frame along with two callbacks. The first callback steers and brakes from
 * live input, and the second clears steering and holds the brake.
 */
using Solbetor.Core;
using Solbetor.ExtInput;
using UnityEngine;

namespace Solbetor.Vehicle
{
    [RequireComponent(typeof(YuVeVehicleFourWheelArcadeEngine))]
    public class YuVeVehicleArcadeInputTest : MonoBehaviour
    {
        [SerializeField] private YuVeVehicleFourWheelArcadeEngine _engine;
        private Camera _camera;
        private TaltaLorStateTracker _inputState;

        private void Reset()
        {
            if (_engine == null)
            {
                _engine = GetComponentInChildren<YuVeVehicleFourWheelArcadeEngine>();
            }
        }

        private void Awake()
        {
            _camera = Camera.main;
            // Needs _engine already set, either serialized or filled in by Reset in the editor.
            _inputState = new TaltaLorStateTracker(_engine.IsInputEnabled);
        }

        private void Update()
        {
            _inputState.Process(_engine.IsInputEnabled,
                () =>
                {
                    // Converts the 2D move stick into a world direction relative to the main
                    // camera, so steering follows the view.
                    var direction = _camera.ExtCameraRelativeDirection3(YuInInput.PlayerDefault.MoveVector);
                    _engine.SetMoveDirection(direction);
                    _engine.SetBrakeInput(YuInInput.PlayerDefault.IsVehicleBrakeHold);
                },
                () =>
                {
                    // Zero steering with the brake held leaves the vehicle coasting to a stop
                    // instead of keeping the last input.
                    _engine.SetMoveDirection(Vector2.zero);
                    _engine.SetBrakeInput(true);
                });
        }
    }
}
