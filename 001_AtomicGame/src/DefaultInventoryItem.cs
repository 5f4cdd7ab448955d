/*
 * Concrete inventory item asset with no added behaviour, creatable from Unity's asset menu.
 */
using UnityEngine;

namespace Atomic.Game
{
    [CreateAssetMenu(
        fileName = "DefaultInventoryItem",
        menuName = "Atomic/GameInventory/Item/Type/DefaultInventoryItem"
    )]
    public sealed class DefaultInventoryItem : InventoryItem
    { }
}
