/*
 * Slot state for targeting; Occupied is an alias sharing Attack's underlying value 1.
 */
namespace Solbetor.Common.Module
{
    public enum TaltaLorTargetSlotType
    {
        Free,
        Attack,
        Occupied = Attack,
    }
}
