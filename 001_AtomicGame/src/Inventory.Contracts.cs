/*
 * Declares inventory contracts: a pluggable operator over selection state values, a per-slot
 * observer given an occupied flag, and digit keys where Digit0 is 10.
 */
namespace Atomic.Game
{
    public interface IInventorySelectionStateOperator<TState>
    {
        TState Add(TState current, TState value);
        TState Remove(TState current, TState value);
        bool Has(TState current, TState value);
        bool IsEmpty(TState state);
    }

    public interface IInventorySlotObserver<in K, in T>
    {
        void OnStateChanged(K key, T value, bool occupied);
    }

    public enum InventoryDigitType
    {
        Digit1 = 1,
        Digit2 = 2,
        Digit3 = 3,
        Digit4 = 4,
        Digit5 = 5,
        Digit6 = 6,
        Digit7 = 7,
        Digit8 = 8,
        Digit9 = 9,
        Digit0 = 10,
    }
}
