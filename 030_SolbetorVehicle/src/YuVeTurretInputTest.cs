/*
 * Test component for a vehicle with a turret that requires both the arcade engine and the turret.
 * Reset fills empty references from children, and Awake caches the main camera and seeds a state
 * tracker with the engine's input-enabled flag. Update then passes the current flag to the tracker
 * every frame.
 */
using Solbetor.Core;
using Solbetor.ExtInput;
using UnityEngine;

namespace Solbetor.Vehicle
{
    [RequireComponent(typeof(YuVeTurret))]
    [RequireComponent(typeof(YuVeVehicleFourWheelArcadeEngine))]
    public class YuVeTurretInputTest : MonoBehaviour
    {
        [SerializeField] private YuVeVehicleFourWheelArcadeEngine _engine;
        [SerializeField] private YuVeTurret _turret;
        private Camera _camera;
        private TaltaLorStateTracker _inputState;

        private void Reset()
        {
            if (_engine == null)
            {
                _engine = GetComponentInChildren<YuVeVehicleFourWheelArcadeEngine>();
            }

            if (_turret == null)
            {
                _turret = GetComponentInChildren<YuVeTurret>();
            }
        }
        
        private void Awake()
        {
            _camera = Camera.main;
            // The tracker starts from the engine's flag as it stands in Awake, so _engine must
            // already be assigned.
            _inputState = new TaltaLorStateTracker(_engine.IsInputEnabled);
        }

        private void Update()
        {
            _inputState.Process(_engine.IsInputEnabled,
                () =>
                {
                },
                () =>
                {
                });
        }
    }
}
