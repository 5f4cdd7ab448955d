using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// A motor character as the player and the camera see it: inputs, camera target, module and
    /// motor.
    /// </summary>
    public interface IYuKimCharacter : IYuKimInputs, IYuKimTrackingTarget, IYuKimModuleGetter, IYuKiMotorGetter
    {
    }
}
