/*
 * Accessors for a camera-follow transform and for a character's YuKimModule.
 */
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{

    public interface IYuKimTrackingTarget
    {
        Transform CameraTracking { get; }
    }


    public interface IYuKimModuleGetter
    {
        YuKimModule MotorModule { get; }
    }
}
