/*
 * Static holder of the None item id, produced through InventoryIdGen.CreateId.
 */
namespace Atomic.Game
{
    [InventoryItemIds]
    public static class DefaultInventoryItemIds
    {
        public static readonly int None = InventoryIdGen.CreateId(0, 0, 0, 0);
    }
}
