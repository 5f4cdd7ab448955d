/*
 * Lets the player step through YuCaCameraSystem's child cameras with the select-left and
 * select-right inputs. It keeps only the current camera's own input controller enabled. On enable,
 * on every cycle change, and whenever IsInputEnabled is set, every child with an
 * IYuInInputControllable gets input only if this component is enabled and that child is current.
 */
using Unity.Cinemachine;
using UnityEngine;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.ExtCamera
{
    [RequireComponent(typeof(YuCaCameraSystem))]
    public sealed class YuCaCameraSystemInput : TaltaLorMonoBehaviour, IYuInInputControllable
    {
        [SerializeField] bool _isInputEnabled = true;

        YuCaCameraSystem _cameraSystem;

        public YuInPlayerInput Input => YuInInput.PlayerDefault;
        public bool IsInputEnabled
        {
            get => _isInputEnabled;
            set
            {
                _isInputEnabled = value;
                // _cameraSystem is null before Awake, so an earlier set only stores the flag and
                // OnEnable applies it.
                if (_cameraSystem != null) UpdateCameraInput(_cameraSystem.Cycle.Current);
            }
        }

        void Awake()
        {
            _cameraSystem = GetComponent<YuCaCameraSystem>();
        }

        void OnEnable()
        {
            _cameraSystem.Cycle.OnChanged += CycleOnChanged;
            UpdateCameraInput(_cameraSystem.Cycle.Current);
        }

        void OnDisable()
        {
            _cameraSystem.Cycle.OnChanged -= CycleOnChanged;
        }

        void Update()
        {
            // Turning this off also stops cycling, and the children's input has already been
            // switched off by the setter.
            if (!_isInputEnabled) return;

            // If both are pressed in the same frame, left wins.
            if (Input.IsSelectLeftDown)
            {
                _cameraSystem.CameraPrev();
            }
            else if (Input.IsSelectRightDown)
            {
                _cameraSystem.CameraNext();
            }
        }

        void CycleOnChanged(CinemachineVirtualCameraBase current, int index)
        {
            UpdateCameraInput(current);
        }

        void UpdateCameraInput(CinemachineVirtualCameraBase current)
        {
            foreach (var camera in _cameraSystem.ChildCameras)
            {
                if (camera.TryGetComponent(out IYuInInputControllable input))
                {
                    // For example, when this component is disabled, every child is disabled,
                    // including the current camera.
                    input.IsInputEnabled = _isInputEnabled && (camera == current);
                }
            }
        }
    }
}
