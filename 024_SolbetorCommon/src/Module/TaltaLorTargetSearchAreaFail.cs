/*
 * Lists the target search-area checks, height, radius and angle, plus None, as a failure reason.
 */
namespace Solbetor.Common.Module
{
    public enum TaltaLorTargetSearchAreaFail
    {
        None,
        Height,
        Radius,
        Angle
    }
}
