namespace Atomic.Game
{
    /// <summary>
    /// Slot map from a key to the item it holds.
    /// </summary>
    public class InventorySlots<K, T>
    {
    }
}
