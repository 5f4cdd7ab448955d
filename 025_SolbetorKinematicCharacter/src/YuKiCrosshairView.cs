/*
 * UI crosshair that sets its sprite on Awake, can hide itself, and scales its image between
 * minScale and maxScale from a 0..1 zoom value such as YuKiCamera.ZoomNormalized.
 */
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core.Module;

namespace Solbetor.Kinematic.Character
{
    public class YuKiCrosshairView : TaltaLorView
    {
        [Header("Settings")]
        public bool hideOnAwake = true;

        [Tooltip("Минимальный масштаб при zoomNormalized = 0")]
        public float minScale = 0.8f;
        
        [Tooltip("Максимальный масштаб при zoomNormalized = 1")]
        public float maxScale = 1.2f;
        
        [Header("References")]
        public Image crosshairImage;
        public Sprite crosshairSprite;

        private void Awake()
        {
            crosshairImage.sprite = crosshairSprite;

            if (hideOnAwake)
            {
                Hide();
            }
        }

        public void ScaleCrosshairByZoomNormalized(float zoomNormalized)
        {
            // An inactive view keeps its current scale.
            if (!gameObject.activeSelf)
            {
                return;
            }
            
            // For example, 0.5 with the defaults 0.8..1.2 gives a scale of 1.0. Values above 1
            // clamp to maxScale.
            zoomNormalized = Mathf.Clamp01(zoomNormalized);
            var scale = Mathf.Lerp(minScale, maxScale, zoomNormalized);
            if (crosshairImage)
            {
                crosshairImage.rectTransform.localScale = Vector3.one * scale;
            }
        }
    }
}
