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
                switch (value)
                {
                    case YuGfGraphicResolution.R1600x900:
                        Screen.SetResolution(1600, 900, Screen.fullScreen);
                        break;
                    case YuGfGraphicResolution.R1280x720:
                        Screen.SetResolution(1280, 720, Screen.fullScreen);
                        break;
                    default:
                        Screen.SetResolution(1920, 1080, Screen.fullScreen);
                        break;
                }
            }
        }
    }
}
