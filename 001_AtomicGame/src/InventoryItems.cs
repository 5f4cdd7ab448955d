/*
 * Item inventory with byte-based filtering and stack-aware adding.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Atomic.Game
{
	public class InventoryItems : Inventory<InventoryItem>, IInventoryRegister
	{
		/// <summary>
		/// Each nonzero criterion must match exactly and zero skips it; for example (0, 3, 0)
		/// accepts any item whose ItemCategoryId is 3.
		/// </summary>
		private bool MatchFilter(InventoryItem item
		  , byte type, byte category, byte subCategory)
		{
			if (type != 0 && item.ItemTypeId != type) return false;
			if (category != 0 && item.ItemCategoryId != category) return false;
			if (subCategory != 0 && item.ItemSubCategoryId != subCategory) return false;
			return true;
		}

		public IEnumerable<KeyValuePair<InventoryItem, int>> Query(
			byte type = 0, 
			byte category = 0, 
			byte subCategory = 0
		)
		{
			// Where is deferred, so the results reflect the contents at enumeration time.
			return this.Where(
				pair => MatchFilter(pair.Key, type, category, subCategory)
			);
		}
	

		public void AddInventoryItemRange(InventoryItem item,
			int range = 1)
		{
			// A non-stackable item is added singly: range 5 adds 1, not 5.
			Add(item,
				item.IsStackable ? range : 1);
		}
	}
}
