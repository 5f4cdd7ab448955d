/*
 * Inventory component that fills its inventory from the serialized starting configuration during
 * initialization.
 */
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryMono : InventoryMonoBase
    {
        [SerializeField] private InventoryItemStarting _startingConfig;

        protected override void InventoryInit(InventoryItems inventoryItems)
        {
            _startingConfig.AddTo(inventoryItems);
        }
    }
}
