/*
 * Drives a four-panel trade screen: left and right inventories, each with a trade area beside it.
 * On enable it copies both scene inventories into working InventoryItems, pairs them with two
 * empty trade inventories, subscribes to their change events and fills the UI. Input events from
 * InventoryTradeUiView either move one unit of the selected item between a side and its trade area
 * or shift a panel's scroll offset, and each change refills the affected panel. This class never
 * writes to _inventoryLeft or _inventoryRight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Game
{
    public class InventoryTradePresentation : MonoBehaviour
    {
        [SerializeField] private InventoryMonoBase _inventoryLeft;
        [SerializeField] private InventoryMonoBase _inventoryRight;
        [SerializeField] private InventoryTradeUiView _inventoryView;

        /// <summary>
        /// Delegates registered per filter, kept so UnbindAll can remove the same instances; fresh
        /// lambdas would not match.
        /// </summary>
        readonly Dictionary<InventoryPageFilterItems, InventoryBindings>
            _bindings = new();

        /// <summary>
        /// One paged filter per panel, rebuilt on every enable.
        /// </summary>
        readonly Dictionary<InventoryTradeUiView.ViewType, 
            InventoryPageFilterItems
            > _inventories = new();

        /// <summary>
        /// Index of the first entry shown in each panel, kept between 0 and the total count minus
        /// the slot count.
        /// </summary>
        readonly Dictionary<InventoryTradeUiView.ViewType, int> _pageOffset = 
            new();

        void OnEnable()
        {
            // Views and inventories are initialized here explicitly because their Awake may not
            // have run yet; GetView needs the view dictionary and CreateInventories reads
            // Inventory.
            _inventoryView.Initialize();
            _inventoryLeft.Initialize();
            _inventoryRight.Initialize();
            
            // Inventories must exist before BindAll subscribes to them and lays them out.
            CreateInventories();
            BindAll();
            
            _inventoryView.OnUse += OnUse;
            _inventoryView.OnScrollUp += OnScrollUp;
            _inventoryView.OnScrollDown += OnScrollDown;
        }

        void OnDisable()
        {
            // Every enable builds fresh inventories and bindings, so everything subscribed in
            // OnEnable is removed here.
            UnbindAll();
			
            _inventoryView.OnUse -= OnUse;
            _inventoryView.OnScrollUp -= OnScrollUp;
            _inventoryView.OnScrollDown -= OnScrollDown;
        }

        void CreateInventories()
        {
            // Working copies are filled with CopyFrom; the trade inventories start empty on every
            // enable.
            var leftClone = new InventoryItems();
            leftClone.CopyFrom(_inventoryLeft.Inventory);

            var rightClone = new InventoryItems();
            rightClone.CopyFrom(_inventoryRight.Inventory);
			
            _inventories.Clear();
            _pageOffset.Clear();

            _inventories[InventoryTradeUiView.ViewType.Left] = new InventoryPageFilterItems(leftClone,
                                                                             new
                                                                                 InventoryItemDefaultComparer());

            _inventories[InventoryTradeUiView.ViewType.LeftTrade] = new InventoryPageFilterItems(
                                                                                  new InventoryItems(), 
                                                                                  new
                                                                                      InventoryItemDefaultComparer());

            _inventories[InventoryTradeUiView.ViewType.RightTrade] = new InventoryPageFilterItems(
                                                                                   new InventoryItems(), 
                                                                                   new
                                                                                       InventoryItemDefaultComparer());

            _inventories[InventoryTradeUiView.ViewType.Right] = new InventoryPageFilterItems(rightClone,
                                                                              new
                                                                                  InventoryItemDefaultComparer());

            // Every panel starts at the top.
            foreach (var viewType in _inventories.Keys)
                _pageOffset[viewType] = 0;
        }

        void BindAll()
        {
            // Each panel is filled right after binding, so it shows its contents before any change
            // event arrives.
            foreach ((InventoryTradeUiView.ViewType viewType, 
                      InventoryPageFilterItems inventory
                     ) in _inventories)
            {
                Bind(inventory,
                     viewType);

                RefillView(viewType,
                           inventory);
            }
        }

        /// <summary>
        /// Moves a panel's offset so the item falls inside the visible window, searching the list
        /// GetFiltered returns with default equality. Nothing changes when the view or item is
        /// missing or the item is already shown. Example: with 30 entries, 24 slots, the item at
        /// index 28 and offset 0, the offset becomes Clamp(28, 0, 6) = 6, showing indices 6 to 29.
        /// </summary>
        void EnsureItemVisible(InventoryTradeUiView.ViewType viewType,
            InventoryPageFilterItems inventory,
            InventoryItem item)
        {
            InventoryUiVew view = _inventoryView.GetView(viewType);

            if (view == null) return;

            IReadOnlyList<KeyValuePair<InventoryItem, int>> filtered =
                inventory.GetFiltered();

            int filteredIndex = -1;

            for (int i = 0; i < filtered.Count; i++)
                if (
                    EqualityComparer<InventoryItem
                       >.Default.Equals(filtered[i]
                                           .Key,
                                        item))
                {
                    filteredIndex = i;
                    break;
                }

            if (filteredIndex < 0) return; // item not found

            int visibleCount = view.Slots.Count;
            int currentOffset = _pageOffset[viewType];

            bool isVisible = filteredIndex >= currentOffset &&
                filteredIndex < currentOffset + visibleCount;

            if (isVisible) return;

            // установить страницу так, чтобы item был в видимой зоне
            int desiredOffset = filteredIndex;

            int maxOffset = Mathf.Max(0,
                                      filtered.Count - visibleCount);

            _pageOffset[viewType] = Mathf.Clamp(desiredOffset,
                                                0,
                                                maxOffset);
        }


        void Bind(InventoryPageFilterItems inventory,
                  InventoryTradeUiView.ViewType viewType
                 )
        {
            // Each handler captures this panel's viewType and filter, so one inventory's change
            // refreshes only its own panel.
            var binding = new InventoryBindings
            {
                OnAdded = (item, range) =>
                {
                    ClampOffset(viewType, inventory);
                    
                    RefillView(viewType,
                               inventory);
                },

                OnRemoved = _ =>
                {
                    ClampOffset(viewType, inventory);
                    
                    RefillView(viewType,
                               inventory);
                },

                OnCountChanged = (item, range) =>
                {
                    ClampOffset(viewType, inventory);
                    
                    RefillView(viewType,
                               inventory);
                }
            };

            inventory.Inventory.OnAdded += binding.OnAdded;
            inventory.Inventory.OnRemoved += binding.OnRemoved;
            inventory.Inventory.OnCountChanged += binding.OnCountChanged;

            _bindings[inventory] = binding;
        }

        void UnbindAll()
        {
            foreach (
                (InventoryPageFilterItems inventory
               , InventoryBindings binding) in _bindings)
            {
                if (inventory == null) continue;

                inventory.Inventory.OnAdded -= binding.OnAdded;
                inventory.Inventory.OnRemoved -= binding.OnRemoved;
                inventory.Inventory.OnCountChanged -= binding.OnCountChanged;
            }

            _bindings.Clear();
        }

        /// <summary>
        /// Pressing use on any panel sends one unit of its selected item to the paired panel; for
        /// example, Right sends to RightTrade and RightTrade sends back to Right.
        /// </summary>
        void OnUse(InventoryTradeUiView.ViewType viewType)
        {
            if (!_inventories.TryGetValue(viewType,
                                          out var _))
                return;

            var (sourceInventory, targetInventory) = ResolveTransfer(viewType);

            int amount = 1;

            InventoryUiVew view = _inventoryView.GetView(viewType);

            MoveItem(sourceInventory,
                     targetInventory,
                     view,
                     amount);
        }

        (InventoryPageFilterItems source, InventoryPageFilterItems target)
            ResolveTransfer(InventoryTradeUiView.ViewType type)
        {
            // A missing type leaves the filter null, which MoveItem rejects.
            _inventories.TryGetValue(type,
                                     out InventoryPageFilterItems
                                         currentInventory);

            // Each side pairs with its own trade area; an unlisted type maps to itself.
            var targetType = type switch
            {
                InventoryTradeUiView.ViewType.Left
                    => InventoryTradeUiView.ViewType.LeftTrade,

                InventoryTradeUiView.ViewType.LeftTrade
                    => InventoryTradeUiView.ViewType.Left,

                InventoryTradeUiView.ViewType.Right
                    => InventoryTradeUiView.ViewType.RightTrade,

                InventoryTradeUiView.ViewType.RightTrade
                    => InventoryTradeUiView.ViewType.Right,

                _ => type
            };

            _inventories.TryGetValue(targetType,
                                     out InventoryPageFilterItems
                                         targetInventory);

            return (currentInventory, targetInventory);
        }
        

        /// <summary>
        /// view.Index picks the entry from the same filtered list RefillView laid out slot by slot,
        /// so slot i maps to entry i under the page settings last applied. Removal comes first, and
        /// a failed removal stops the move before the target changes; the result of Add is
        /// returned. Events raised by these calls reach the handlers set in Bind.
        /// </summary>
        bool MoveItem(InventoryPageFilterItems from,
                      InventoryPageFilterItems to,
                      InventoryUiVew view,
                      int amount)
        {
            if (from == null || to == null || view?.CurrentSlot == null)
                return false;

            if (view.CurrentSlot.IsEmpty())
                return false;

            IReadOnlyList<KeyValuePair<InventoryItem, int>> filtered =
                from.GetFiltered();

            if (view.Index < 0 || view.Index >= filtered.Count)
                return false;

            InventoryItem item = filtered[view.Index]
               .Key;

            if (!from.Inventory.Remove(item,
                                       amount)) return false;

            return to.Inventory.Add(item,
                                    amount);
        }
        
        void OnScrollUp(InventoryTradeUiView.ViewType viewType)
        { Scroll(viewType, -1); }

        void OnScrollDown(InventoryTradeUiView.ViewType viewType)
        { Scroll(viewType, 1); }
        
        /// <summary>
        /// Moves the offset one entry per step, bounded by the unfiltered Inventory.Count minus the
        /// slot count. Example: 30 entries and 24 slots give a maximum of 6, and scrolling down at
        /// 6 gives Clamp(7, 0, 6) = 6, which returns without a refill. With 10 entries the maximum
        /// is 0, so the panel never scrolls.
        /// </summary>
        void Scroll(
            InventoryTradeUiView.ViewType viewType, int direction
        )
        {
            if (!_inventories.TryGetValue(viewType,
                                          out var inventory))
                return;

            InventoryUiVew view = _inventoryView.GetView(viewType);

            if (view == null)
                return;

            int pageSize = view.Slots.Count;
            int total = inventory.Inventory.Count;

            int maxStart = Mathf.Max(0,
                                     total - pageSize);

            int current = _pageOffset[viewType];
            int newOffset = Mathf.Clamp(current + direction,
                                        0,
                                        maxStart);

            if (newOffset == current)
                return;

            _pageOffset[viewType] = newOffset;

            RefillView(viewType,
                       inventory);
        }
        
        /// <summary>
        /// Only lowers the offset after the inventory shrinks and never raises it. Example: with
        /// offset 6 and 24 slots, a count that falls to 26 gives a maximum of 2, so the offset
        /// becomes 2.
        /// </summary>
        void ClampOffset(InventoryTradeUiView.ViewType viewType,
                         InventoryPageFilterItems inventory)
        {
            InventoryUiVew view = _inventoryView.GetView(viewType);
            if (view == null) return;

            int pageSize = view.Slots.Count;
            int total = inventory.Inventory.Count;

            int maxOffset = Mathf.Max(0,
                                      total - pageSize);

            if (_pageOffset[viewType] > maxOffset)
                _pageOffset[viewType] = maxOffset;
        }

        /// <summary>
        /// Lays out one panel: it clamps the offset, clears every slot, applies the slot count and
        /// offset to the filter, then fills slots from the start of GetFiltered up to the smaller
        /// of slots and entries. Slots past that stay cleared.
        /// </summary>
        void RefillView(InventoryTradeUiView.ViewType viewType,
                        InventoryPageFilterItems inventory)
        {
            InventoryUiVew view = _inventoryView.GetView(viewType);
            if (view == null) return;
            ClampOffset(viewType, inventory);

            view.ClearSlots();

            int offset = _pageOffset[viewType];

            inventory.SetPageSize(view.Slots.Count);
            inventory.SetOffset(offset);

            var filtered = inventory.GetFiltered();

            int count = Mathf.Min(view.Slots.Count,
                                  filtered.Count);

            for (int i = 0; i < count; i++)
            {
                InventoryUiSlot slot = view.Slots[i];
                var pair = filtered[i];

                slot.SetIcon(pair.Key.Icon);
                // Stackable items show their count; others pass 0.
                slot.SetStack(pair.Key.IsStackable
                                  ? pair.Value
                                  : 0
                             );
            }

            // Selection is checked after the refill because fewer slots may now hold items than
            // before.
            view.ValidateSelection();
        }

        /// <summary>
        /// Holds one panel's three delegate instances for later removal.
        /// </summary>
        sealed class InventoryBindings
        {
            public Action<InventoryItem, int> OnAdded;
            public Action<InventoryItem> OnRemoved;
            public Action<InventoryItem, int> OnCountChanged;
        }
    }
}
