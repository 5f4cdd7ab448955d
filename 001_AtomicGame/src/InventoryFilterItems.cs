/*
 * Filtered view over an InventoryItems collection, narrowed by item type, category and
 * subcategory. The base filter calls BuildBuffer to collect matching entries. SetFilter and
 * ClearFilter change the criteria and then call Invalidate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryFilterItems : InventoryFilter<InventoryItem>
    {
        public InventoryFilterItems(
            InventoryItems inventory,
            IComparer<InventoryItem>
                defaultComparer = null
        ) : base(inventory,
            defaultComparer
            )
        {
        }

        protected override void BuildBuffer(
            List<KeyValuePair<InventoryItem, int>> scratch
        )
        {
            // The cast holds because the constructor only accepts InventoryItems; entries are
            // appended to scratch in the order Query yields them.
            foreach (var pair in ((InventoryItems)Inventory).Query(
                         _filterType, _filterCategory, _filterSubCategory))
                scratch.Add(pair);
        }

        // ============================================================
        // FILTER INTERFACE
        // ============================================================
        byte _filterType = 0;   // 0 = all, else exact type
        byte _filterCategory = 0; // 0 = all, else exact type
        byte _filterSubCategory = 0; // 0 = all, else exact type

        /// <summary>
        /// Example: SetFilter(2) keeps items with ItemTypeId 2 in any category and subcategory.
        /// </summary>
        public void SetFilter(
            byte type = 0, 
            byte category= 0, 
            byte subCategory= 0
        )
        {
            _filterType = type;
            _filterCategory = category;
            _filterSubCategory = subCategory;
            Invalidate();
        }

        /// <summary>
        /// Same result as SetFilter with no arguments.
        /// </summary>
        public void ClearFilter()
        {
            _filterType = 0;
            _filterCategory = 0;
            _filterSubCategory = 0;
            Invalidate();
        }
    }
}
