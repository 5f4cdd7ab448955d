/*
 * Shows one of two UI crosshair images depending on the camera manager's current view, and scales
 * the visible one each frame by how far the active third-person camera is zoomed out. OnEnable
 * subscribes to the manager's view-change and config events, and OnDisable removes the same two
 * handlers. Applying config clears both sprites, loads sprites and sizes from the manager's camera
 * config maps, then recomputes visibility. An image therefore stays hidden when its view has no
 * configured sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public sealed class YuCaCameraCrosshairView : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Per-view scale range: the shown scale runs from minScale at the closest zoom distance to
        /// maxScale at the farthest.
        /// </summary>
        [Serializable]
        struct CrosshairScaleSettings
        {
            [Min(0f)]
            public float minScale;

            [Min(0f)]
            public float maxScale;
        }

        [SerializeField]
        private YuCaCameraManager _cameraManager;
        
        [SerializeField]
        private Image           _defaultCrosshair;
        
        [SerializeField]
        private Image            _aimCrosshair;

        [SerializeField]
        private CrosshairScaleSettings _defaultScale = new CrosshairScaleSettings { minScale = 0.75f, maxScale = 1.25f };

        [SerializeField]
        private CrosshairScaleSettings _aimScale = new CrosshairScaleSettings { minScale = 0.75f, maxScale = 1.15f };

        private void OnEnable()
        {
            _cameraManager.OnCameraViewChanged += OnCameraViewChanged;
            _cameraManager.OnApplyManagerConfig += OnApplyManagerConfig;
            CrosshairViewUpdate(); // 켜졌을 때는 즉시 적용
            // Loads sprites and sizes, and ends with another CrosshairViewUpdate, so visibility is
            // correct once sprites exist.
            OnApplyManagerConfig();
        }

        private void OnDisable()
        {
            _cameraManager.OnCameraViewChanged -= OnCameraViewChanged;
            _cameraManager.OnApplyManagerConfig -= OnApplyManagerConfig;
        }

        void OnApplyManagerConfig()
        {
            // Clearing first means a view missing from the crosshair map ends with no sprite and
            // is hidden, instead of keeping a sprite from an earlier config.
            _defaultCrosshair.sprite = null;
            _aimCrosshair.sprite = null;
            
            foreach (var kv in _cameraManager.CameraConfig.crosshair)
            {
                SetCrosshair(kv.Key, kv.Value);
            }

            // Sizes are not reset, so a view missing from crosshairSize keeps its previous
            // sizeDelta.
            foreach (var kv in _cameraManager.CameraConfig.crosshairSize)
            {
                SetCrosshairSize(kv.Key, kv.Value);
            }
            
            CrosshairViewUpdate();
        }
        
        private void OnCameraViewChanged(YuCaCameraView cameraView)
        {
            CrosshairViewUpdate();
        }

        private void Update()
        {
            UpdateCrosshairScale();
        }

        /// <summary>
        /// Example: zoom range 1 to 20 with follow distance 10.5 gives distanceT 0.5, and in Aim
        /// view the scale is Lerp(0.75, 1.15, 0.5) = 0.95. InverseLerp clamps to 0..1, so distances
        /// outside the range use an end value. Other views fall through the switch and keep their
        /// last scale.
        /// </summary>
        private void UpdateCrosshairScale()
        {
            switch (_cameraManager.CameraView)
            {
                case YuCaCameraView.Default:
                case YuCaCameraView.Aim:
                {
                    var zoomSettings = _cameraManager.ActiveRuntime.CameraRuntimeView.ZoomSettings;
                    var distanceT = Mathf.InverseLerp(
                        zoomSettings.minDistance,
                        zoomSettings.maxDistance,
                        _cameraManager.ActiveRuntime.ThirdPersonFollow.CameraDistance);
                    var isAimView = _cameraManager.CameraView == YuCaCameraView.Aim;
                    var crosshairScale = isAimView ? _aimScale : _defaultScale;
                    float crosshairScaleBlend = Mathf.Lerp(crosshairScale.minScale, crosshairScale.maxScale, distanceT);
                    ((isAimView ? _aimCrosshair : _defaultCrosshair).rectTransform)
                        .localScale = Vector3.one * crosshairScaleBlend;
                    break;
                }
            }
        }

        private void CrosshairViewUpdate()
        {
            bool showDefault = _cameraManager.CameraView == YuCaCameraView.Default;
            bool showAiming = _cameraManager.CameraView == YuCaCameraView.Aim;

            // The sprite operand uses UnityEngine.Object's bool conversion, which is false for a
            // null or destroyed sprite. In views other than Default and Aim, both images are
            // hidden.
            _defaultCrosshair.gameObject.SetActive(showDefault && _defaultCrosshair.sprite);
            _aimCrosshair.gameObject.SetActive(showAiming && _aimCrosshair.sprite);
        }

        /// <summary>
        /// Views other than Default and Aim are ignored here and in SetCrosshairSize.
        /// </summary>
        private void SetCrosshair(YuCaCameraView view, Sprite sprite)
        {
            switch (view)
            {
                case YuCaCameraView.Default:
                    _defaultCrosshair.sprite = sprite;
                    break;
                case YuCaCameraView.Aim:
                    _aimCrosshair.sprite = sprite;
                    break;
            }
        }

        private void SetCrosshairSize(YuCaCameraView view, Vector2 size)
        {
            switch (view)
            {
                case YuCaCameraView.Default:
                    _defaultCrosshair.rectTransform.sizeDelta = size;
                    break;
                case YuCaCameraView.Aim:
                    _aimCrosshair.rectTransform.sizeDelta = size;
                    break;
            }
        }
    }
}
