/*
 * Paged filtered view over InventoryItems, defaulting to 24 entries per page. BuildBuffer gathers
 * entries matching the type, category and subcategory criteria. SetFilter and ClearFilter replace
 * those criteria and then call Invalidate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryPageFilterItems : InventoryPagedFilter<InventoryItem>
    {
        /// <summary>
        /// The 24 is only a starting value; InventoryTradePresentation resets it to each view's
        /// slot count through SetPageSize.
        /// </summary>
        public InventoryPageFilterItems(
            InventoryItems inventory,
            IComparer<InventoryItem>
                defaultComparer = null
        ) : base(inventory,
                 defaultComparer,
                     pageSize:24
        )
        {
        }

        protected override void BuildBuffer(
            List<KeyValuePair<InventoryItem, int>> scratch
        )
        {
            // The cast holds because the constructor only accepts InventoryItems.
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
        /// Example: SetFilter(0, 5) keeps category 5 entries of every type and subcategory.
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

        public void ClearFilter()
        {
            _filterType = 0;
            _filterCategory = 0;
            _filterSubCategory = 0;
            Invalidate();
        }
    }
}
