using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    /// <summary>
    /// Holds the current view mode. It publishes YuKiCameraViewModeEvent only on an actual change,
    /// so setting the same mode again raises nothing.
    /// </summary>
    public static class YuKiCameraService
    {
        public static YuKiCameraViewMode CameraViewMode { get; private set; }
        
        /// <summary>
        /// Set the new Camera mode.
        /// Useful to make changes to the hero, for example, to set a different layer
        /// </summary>
        public static void SetViewMode(YuKiCameraViewMode newViewMode)
        {
            if (CameraViewMode == newViewMode)
            {
                return;
            }

            CameraViewMode = newViewMode;

            TaltaLorEventBus.Publish(new YuKiCameraViewModeEvent(CameraViewMode));
        }
    }
}
