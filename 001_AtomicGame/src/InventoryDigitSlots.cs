/*
 * Inventory slots keyed by InventoryDigitType holding InventoryItem values.
 */
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryDigitSlots :
        InventorySlots<InventoryDigitType, InventoryItem>
    { }
}
