/*
 * Keeps the chosen screen resolution as one of three presets and applies it to Unity's Screen when
 * set. The full-screen flag is read and written directly on Screen, with no copy kept here.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Display mode and resolution, applied to the screen as they are set.
    /// </summary>
    public sealed class YuGfGraphic : TaltaLorSingletonDontDestroyOnLoad<YuGfGraphic>
    {
        public enum YuGfGraphicResolution
        {
            R1920x1080,
            R1600x900,
            R1280x720,
        }

        /// <summary>
        /// Starts as R1920x1080, the enum's zero value, but the screen changes only once the
        /// property is set.
        /// </summary>
        private YuGfGraphicResolution _graphicResolution;

        public bool FullScreen
        {
            get => Screen.fullScreen;
            set => Screen.fullScreen = value;
        }

        public YuGfGraphicResolution GraphicResolution
        {
            get => _graphicResolution;
            set
            {
                _graphicResolution = value;
                (int width, int height) = value switch
                {
                    YuGfGraphicResolution.R1600x900 => (1600, 900),
                    YuGfGraphicResolution.R1280x720 => (1280, 720),
                    _ => (1920, 1080),
                };
                // The current full-screen flag is passed along, so changing the resolution keeps
                // the display mode.
                Screen.SetResolution(width, height, Screen.fullScreen);
            }
        }
    }
}
