/*
 * Owns an item inventory and a filter over it, both null until Initialize runs. Initialize builds
 * them once and then calls the InventoryInit hook for subclasses. Awake calls it, and other
 * components may call it earlier.
 */
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryMonoBase : MonoBehaviour
    {
        public InventoryItems Inventory {get; private set;}
        public InventoryFilterItems InventoryFilter {get; private set;}
        
        private bool _initialized = false;


        protected virtual void Awake()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            if (_initialized) return;
            _initialized = true;
            
            Inventory = new();
            InventoryFilter = new(Inventory);
            InventoryInit(Inventory);
        }

        protected virtual void InventoryInit(InventoryItems inventoryItems)
        {
        }
    }
}
