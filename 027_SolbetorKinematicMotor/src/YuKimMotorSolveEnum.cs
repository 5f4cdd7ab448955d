/*
 * Mode enums for alignment, base rotation, camera view and gait; YuKimCharacter branches on the
 * separate YuKimRotationMode, not on YuKimBaseRotationMode.
 */
namespace Solbetor.Kinematic.Motor
{
    public enum YuKimAlignMethod
    {
        None,
        GravityAligned,
        GroundGravityAligned,
    }
    
    /// <summary>
    /// Base rotation mode
    /// </summary>
    public enum YuKimBaseRotationMode
    {
        VelocityDirection,
        LookingDirection,
    }
    
    public enum YuKimCameraViewMode
    {
        ThirdPerson,
        TopDown,
    }

    public enum YuKimGaitMode
    {
        Walking,
        Running,
        Sprinting,
    }
}
