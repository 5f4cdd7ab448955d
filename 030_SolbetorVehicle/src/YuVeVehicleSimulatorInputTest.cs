/*
 * Feeds player input to the simulator engine in a test scene through a state tracker seeded in
 * Awake with the engine's input-enabled flag. The first callback passes the raw move vector and
 * brake button. Unlike the arcade test, it applies no camera-relative conversion. The second
 * callback zeroes movement and holds the brake.
 */
using Solbetor.Core;
using Solbetor.ExtInput;
using UnityEngine;

namespace Solbetor.Vehicle
{
    [RequireComponent(typeof(YuVeVehicleFourWheelSimulatorEngine))]
    public class YuVeVehicleSimulatorInputTest : MonoBehaviour
    {
        [SerializeField] private YuVeVehicleFourWheelSimulatorEngine _engine;
        private TaltaLorStateTracker _inputState;

        private void Awake()
        {
            // Reads _engine, so the reference must already be serialized; Reset fills it only when
            // the component is reset in the editor.
            _inputState = new TaltaLorStateTracker(_engine.IsInputEnabled);
        }

        private void Reset()
        {
            if (_engine == null)
            {
                _engine = GetComponentInChildren<YuVeVehicleFourWheelSimulatorEngine>();
            }
        }

        private void Update()
        {
            _inputState.Process(_engine.IsInputEnabled,
                () =>
                {
                    // The raw stick vector goes straight to the engine, with its axes interpreted
                    // by the engine.
                    _engine.SetMoveInput(YuInInput.PlayerDefault.MoveVector);
                    _engine.SetBrakeInput(YuInInput.PlayerDefault.IsVehicleBrakeHold);
                },
                () =>
                {
                    _engine.SetMoveInput(Vector2.zero);
                    _engine.SetBrakeInput(true);
                });
        }
    }
}
