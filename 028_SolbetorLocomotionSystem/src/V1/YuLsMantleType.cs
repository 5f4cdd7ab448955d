/*
 * Mantle kinds: none, high, low, or a step up.
 */
namespace Solbetor.Locomotion.System.V1
{
    public enum YuLsMantleType
    {
        None = 0,
        MantleHigh = 1,
        MantleLow = 2,
        MantleStepUp = 3,
    }
}
