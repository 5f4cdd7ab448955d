/*
 * Gives read access to the YuKiMotor an implementer holds.
 */
namespace Solbetor.Kinematic.Engine
{
    public interface IYuKiMotorGetter
    {
        YuKiMotor Motor { get; }
    }
}
