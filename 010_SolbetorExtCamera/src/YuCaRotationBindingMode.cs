/*
 * Rotation binding modes; FollowSourceRotation shares FullRotation's value.
 */
namespace Solbetor.ExtCamera
{
    public enum YuCaRotationBindingMode
    {
        FullRotation,
        YawOnly,
        FollowSourceRotation = FullRotation
    }
}
