/*
 * A Cinemachine camera manager that makes whichever child camera the cycle currently points to the
 * live one. CameraPrev and CameraNext only move the cycle. The actual switch happens the next time
 * Cinemachine calls ChooseCurrentCamera. That call also prefixes the live camera's GameObject name
 * with a marker and restores the previous camera's original name.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public sealed class YuCaCameraSystem : CinemachineCameraManagerBase, IYuCaCameraSystem
    {
        CinemachineVirtualCameraBase _liveChild;
        readonly Dictionary<CinemachineVirtualCameraBase, string> _names = new();
        TaltaLorCycle<CinemachineVirtualCameraBase> _cycle;
        public TaltaLorCycle<CinemachineVirtualCameraBase> Cycle => GetOrCreateCycle();

        TaltaLorCycle<CinemachineVirtualCameraBase> GetOrCreateCycle()
        {
            // Created on first access from ChildCameras as they are at that moment, so Awake and
            // the input component can both reach it in any order.
            return _cycle ??= new(ChildCameras);
        }

        void Awake()
        {
            foreach (var child in Cycle.Items)
            {
                // The original names are stored before any renaming, so the marker can later be
                // removed by rebuilding the name from this table.
                _names.TryAdd(child, child.gameObject.name);
            }

            _liveChild = Cycle.Current;
            SetActiveCameraRename(_liveChild, true);
        }

        protected override CinemachineVirtualCameraBase ChooseCurrentCamera(Vector3 worldUp, float deltaTime)
        {
            var current = Cycle.Current;
            // Nothing changes while the cycle's current camera is already live.
            if (_liveChild == current) return _liveChild;

            SetActiveCameraRename(_liveChild, false);
            SetLiveChild(current, worldUp, deltaTime);
            SetActiveCameraRename(current, true);
            _liveChild = current;
            return _liveChild;
        }

        void SetActiveCameraRename(CinemachineVirtualCameraBase camera, bool active)
        {
            if (camera == null) return;

            camera.gameObject.name = active
                ? $"{YuCaCameraHelper.CameraSelectedArrow} {_names[camera]}"
                : $"{_names[camera]}";
        }

        public void CameraPrev()
        {
            Cycle.Prev();
        }

        public void CameraNext()
        {
            Cycle.Next();
        }
    }
}
