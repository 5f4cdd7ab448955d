using TMPro;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Frame-rate counter in a screen corner and the frame-rate cap, both set from the debug panel.
    /// </summary>
    public sealed class YuGfFps : TaltaLorSingletonDontDestroyOnLoad<YuGfFps>
    {
        public enum YuGfFpsPosition
        {
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight,
        }

        [SerializeField] private TMP_Text _fpsText;
        [SerializeField] private bool _showFps;
        [SerializeField] private YuGfFpsLimit _fpsLimit = YuGfFpsLimit.Unlimited;
        [SerializeField] private YuGfFpsPosition _fpsPosition;

        public bool ShowFps
        {
            get => _showFps;
            set
            {
                _showFps = value;
                WarmUp();
            }
        }

        public YuGfFpsLimit FpsLimit
        {
            get => _fpsLimit;
            set
            {
                _fpsLimit = value;
                WarmUp();
            }
        }

        public YuGfFpsPosition FpsPosition
        {
            get => _fpsPosition;
            set
            {
                _fpsPosition = value;
                WarmUp();
            }
        }

        /// <summary>
        /// Applies the settings: the frame-rate cap (Unlimited is -1) and the counter's visibility
        /// and corner.
        /// </summary>
        public void WarmUp()
        {
            Application.targetFrameRate = (int)_fpsLimit;

            _fpsText.gameObject.SetActive(_showFps);

            Vector2 corner = new Vector2(
                _fpsPosition is YuGfFpsPosition.TopRight or YuGfFpsPosition.BottomRight ? 1f : 0f,
                _fpsPosition is YuGfFpsPosition.TopLeft or YuGfFpsPosition.TopRight ? 1f : 0f);
            _fpsText.rectTransform.anchorMin = corner;
            _fpsText.rectTransform.anchorMax = corner;
            _fpsText.rectTransform.pivot = corner;
        }

        private void Update()
        {
            if (_showFps)
            {
                // Unscaled, so the counter keeps its reading while time is frozen.
                _fpsText.text = Mathf.CeilToInt(1f / Time.unscaledDeltaTime).ToString();
            }
        }
    }
}
