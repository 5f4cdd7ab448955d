/*
 * Keeps listed objects on the camera-ignore layer while the chosen view mode is active. It
 * subscribes to view mode events only while enabled and applies the current mode once on enable. A
 * TaltaLorGameLayerChanger, added on demand, switches each object's layer and later restores it.
 */
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    /// <summary>
    /// Moves the listed objects to the camera-ignore layer while the requested camera view mode is active
    /// </summary>
    public class YuKiDynamicHideLayerChanger : TaltaLorMonoBehaviour
    {
        [SerializeField] private YuKiCameraViewMode _requestCameraViewMode = YuKiCameraViewMode.TopDown;

        [SerializeField] private int _hiddenLayer;
        [SerializeField] private GameObject[] _objects;

        private YuKiCamera _camera;

        private void OnEnable()
        {
            TaltaLorEventBus.Subscribe<YuKiCameraViewModeEvent>(OnViewModeEventChanged);
            // Events published while this component was disabled were missed, so it syncs to the
            // current mode here.
            ChangeLayerForHiddenObjects(YuKiCameraService.CameraViewMode == _requestCameraViewMode);
        }

        private void OnViewModeEventChanged(YuKiCameraViewModeEvent cameraViewModeEvent)
        {
            ChangeLayerForHiddenObjects(cameraViewModeEvent.CameraViewMode == _requestCameraViewMode);
        }

        private void OnDisable()
        {
            TaltaLorEventBus.Unsubscribe<YuKiCameraViewModeEvent>(OnViewModeEventChanged);
        }

        /// <summary>
        /// Runs on every mode event. Any mode other than the requested one calls RestoreLayer
        /// again.
        /// </summary>
        protected virtual void ChangeLayerForHiddenObjects(bool value)
        {
            foreach (var gameObject in _objects)
            {
                // Reuses an existing changer or adds one, so repeated calls go through the same
                // component.
                var layerChanger = gameObject.ExtGetOrCreateComponent<TaltaLorGameLayerChanger>();

                if (value)
                {
                    layerChanger.ChangeLayer(TaltaLorGameLayers.GetCameraIgnoreLayer());
                }
                else
                {
                    layerChanger.RestoreLayer();
                }
            }
        }
    }
}
