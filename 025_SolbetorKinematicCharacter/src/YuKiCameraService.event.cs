/*
 * Raised by YuKiCameraService.SetViewMode carrying the new view mode, and only when the mode
 * actually changes.
 */
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    public readonly struct YuKiCameraViewModeEvent : ITaltaLorEventBus
    {
        public readonly YuKiCameraViewMode CameraViewMode;
        
        public YuKiCameraViewModeEvent(YuKiCameraViewMode cameraViewMode)
        {
            CameraViewMode = cameraViewMode;
        }
    }
}
