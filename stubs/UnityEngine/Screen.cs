// Stand-in for UnityEngine.Screen: a 1920x1080 full-screen landscape display; SetResolution changes its size.
namespace UnityEngine
{
    public static class Screen
    {
        private const int DefaultWidth = 1920;
        private const int DefaultHeight = 1080;

        public static int width { get; private set; } = DefaultWidth;
        public static int height { get; private set; } = DefaultHeight;
        /// <summary>
        /// Fixed at 96 here; Unity reports the device's DPI.
        /// </summary>
        public static float dpi { get; private set; } = 96f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        /// <summary>The whole screen: the stand-in's display has no notch or rounded corners.</summary>
        public static Rect safeArea => new Rect(0f, 0f, width, height);

        /// <summary>
        /// Applies at once here; Unity applies it after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetState()
        {
            width = DefaultWidth;
            height = DefaultHeight;
            dpi = 96f;
            fullScreen = true;
            orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3
    }
}
