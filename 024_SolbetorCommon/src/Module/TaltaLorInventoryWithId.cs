/*
 * Counts items by a string id that subclasses derive from each item. It also keeps a per-group
 * rotation of selectable items for a cell-based UI. Add and Remove update the id dictionary, then
 * notify per-id observers and fire events. The first time an id gets a real item, and when an
 * entry is removed, the group lists are updated too. Group state remembers the selected item of
 * each group, the last used group and one global selection. NextItemByGrp and
 * SetLastSelectedGlobal move that selection and fire OnCellSelected. The Debug_ members build a
 * filtered, paged view of the entries.
 */
#nullable enable
#pragma warning disable IDE1006
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Solbetor.Common.Module
{
    public abstract class TaltaLorInventoryWithId<T> : IEnumerable<KeyValuePair<T, int>>
    {
        /// <summary>
        /// Value item is default for entries created through Add(string), until an Add(T) with the
        /// same id fills it in.
        /// </summary>
        private readonly Dictionary<string, (T item, int count)> items = new();
        
        /// <summary>
        /// Debug-view state; lastItemCount starts at -1 so the first page request always rebuilds
        /// the filtered list.
        /// </summary>
        private const int PageSize = 20;
        private string debugSearch = "";
        private readonly List<DebugRow> debugFilteredCache = new();
        private readonly List<DebugRow> debugPageCache = new();
        private int debugPage;
        private int lastItemCount = -1;
        private string lastSearch;
        /// <summary>
        /// Raised from Notify only while the entry still exists, so it does not fire when an entry
        /// is removed at zero.
        /// </summary>
        public event Action<T, int> OnCountChanged;    // (itemvisual, count)
        public event Action<T, int> OnCellAdded;
        public event Action<T> OnCellRemoved;
        /// <summary>
        /// Can return true with a default item when the entry was created by id only.
        /// </summary>
        public bool TryGet(string id, out T item)
        {
            if (items.TryGetValue(id, out var value))
            {
                item = value.item;
                return true;
            }
            item = default;
            return false;
        }

        public bool TryGet(T searchItem, out T item)
        {
            if (searchItem == null)
            {
                item = default;
                return false;
            }
            
            return TryGet(GetItemId(searchItem), out item);
        }

        /// <summary>
        /// Stores the copy from CreateRuntimeInstance, keyed by that copy's id, while stackability
        /// is decided from the passed item.
        /// </summary>
        public bool Add(T item, int range = 1)
        {
            if(item == null) throw new ArgumentNullException(nameof(item));
            
            var runtime = CreateRuntimeInstance(item);
            return AddInternal(GetItemId(runtime), runtime, range, IsStackable(item));
        }

        /// <summary>
        /// Id-only entries count as stackable and carry no item, so they join no group until a real
        /// item arrives.
        /// </summary>
        public bool Add(string id, int range = 1)
        {
            if(string.IsNullOrEmpty(id)) throw new ArgumentNullException(nameof(id));
            
            return AddInternal(id, default, range, true); 
        }
        
        private bool AddInternal(string id, T runtimeItem, int range, bool stackable)
        {
            // A zero or negative range changes nothing and reports failure.
            if (range <= 0) return false;
            
            if (items.TryGetValue(id, out var entry))
            {
                // Stackable entries add up, e.g. count 3 plus range 2 gives 5; non-stackable ones
                // stay at 1.
                var newCount = stackable ? entry.count + range : 1;
                
                // An entry created by id only gets its first real item here and only then joins
                // its group.
                if (entry.item == null && runtimeItem != null)
                {
                    entry.item = runtimeItem;
                    items[id] = entry;
                    AddToGroup(runtimeItem);
                }
                
                // A non-stackable entry already at 1 triggers no notification, yet the call still
                // returns true.
                if (newCount != entry.count)
                {
                    items[id] = (entry.item, newCount);
                    Notify(id, newCount);
                }
            }
            else
            {
                var initialCount = stackable ? range : 1;
                
                items[id] = (runtimeItem, initialCount);

                AddToGroup(runtimeItem);
                
                // OnCellAdded fires before observers and OnCountChanged hear the initial count.
                OnCellAdded?.Invoke(runtimeItem, initialCount);
                Notify(id, initialCount);
            }

            return true;
        }
        
        private bool Remove(T item, int range = 1)
        {
            if(item == null) throw new ArgumentNullException(nameof(item));
            
            return RemoveInternal(GetItemId(item), range);
        }

        public bool Remove(string id, int range = 1)
        {
            if(string.IsNullOrEmpty(id)) throw new ArgumentNullException(nameof(id));
            
            return RemoveInternal(id, range);
        }
        
        /// <summary>
        /// Fails without change when range is not positive, the id is unknown, a non-stackable
        /// entry is asked for more than 1, or the count is too low; e.g. count 5 with range 2
        /// leaves 3, and range 5 removes the entry.
        /// </summary>
        private bool RemoveInternal(string id, int range)
        {
            if (range <= 0) return false;
            
            if (!items.TryGetValue(id, out var entry))
                return false;
            
            // A non-stackable entry holds one item and is removed with range 1 only.
            if (!IsStackable(entry.item) && range != 1)
                return false;
            
            if (entry.count < range)
                return false;

            var remaining = entry.count - range;
            if (remaining > 0)
            {
                items[id] = (entry.item, remaining);
                Notify(id, remaining);
            }
            else
            {
                // The entry leaves the dictionary before Notify, so observers receive 0 but
                // OnCountChanged is skipped; OnCellRemoved reports the removal last.
                items.Remove(id);
                
                RemoveFromGroup(entry.item);
                
                Notify(id, 0);
                OnCellRemoved?.Invoke(entry.item);
            }

            return true;
        }
        
        public bool Has(T item, int count = 1)
               => item != null && Has(GetItemId(item), count);

        public bool Has(string id, int count = 1)
            => items.TryGetValue(id, out var entry) && entry.count >= count;

        /// <summary>
        /// Unlike Has, a null item throws instead of yielding false; an unknown id gives 0.
        /// </summary>
        public int Count(T item)
        {
            if(item == null) throw new ArgumentNullException(nameof(item));
            
            return items.TryGetValue(GetItemId(item), out var entry) ? entry.count : 0;
        }

        public void Clear()
        {
            // Works on a snapshot because Remove changes the dictionary while it is being
            // enumerated.
            foreach (var (id, entry) in items.ToArray())
                RemoveInternal(id, entry.count);
        }
        
        /// <summary>
        /// Returns a new list, so later changes to the inventory do not alter it.
        /// </summary>
        public IReadOnlyCollection<KeyValuePair<T, int>> GetAll()
        {
            return items.Values
                        .Select(v => new KeyValuePair<T, int>(v.item, v.count))
                        .ToList();
        }

        // SelectedInventory Debugging
        [Serializable] public class DebugRow { public string id; public int count; }

        private void Debug_FirstPage() => debugPage = 0;
        private void Debug_PrevPage()  { if (debugPage > 0) debugPage--; }
        private void Debug_NextPage() {
            // E.g. 45 rows give CeilToInt(2.25) - 1 = 2 as the last page index.
            int maxPage = Mathf.CeilToInt(debugFilteredCache.Count / (float)PageSize) - 1;
            if (debugPage < maxPage) debugPage++;
        }
        private void Debug_LastPage() {
            int maxPage = Mathf.CeilToInt(debugFilteredCache.Count / (float)PageSize) - 1;
            // With no rows maxPage is -1, so Max keeps the page at 0.
            debugPage = Mathf.Max(maxPage,0);
        }

        private List<DebugRow> DebugPage => Debug_GetPageData();

        /// <summary>
        /// Rebuilds only when the entry count or the search text changed; a new search also returns
        /// to page 0.
        /// </summary>
        private List<DebugRow> Debug_GetPageData()
        {
            bool needRebuild = false;
            if (lastItemCount != items.Count)
            {
                needRebuild = true;
                lastItemCount = items.Count;
            }

            if (lastSearch != debugSearch)
            {
                needRebuild = true;
                lastSearch = debugSearch;
                debugPage = 0;
            }
            
            if (needRebuild)
                Debug_RebuildFilteredList();

            debugPageCache.Clear();
            // E.g. page 2 of 45 rows copies indices 40 to 44.
            int start = debugPage * PageSize;
            int end = Mathf.Min(start + PageSize, debugFilteredCache.Count);
            for (int i = start; i < end; i++)
                debugPageCache.Add(debugFilteredCache[i]);

            return debugPageCache;
        }
        
        /// <summary>
        /// Filtering is a case-insensitive substring match on the id; blank search keeps every
        /// entry.
        /// </summary>
        private void Debug_RebuildFilteredList()
        {
            debugFilteredCache.Clear();
            var src = items.AsEnumerable();
            if (!string.IsNullOrWhiteSpace(debugSearch))
            {
                var lower = debugSearch.ToLowerInvariant();
                src = src.Where(x => x.Key != null && x.Key.ToLowerInvariant().Contains(lower));
            }

            foreach (var kv in src)
            {
                debugFilteredCache.Add(new DebugRow()
                {
                    id = kv.Key,
                    count = kv.Value.count
                });
            }
        }

        /// <summary>
        /// Null differs from any search string, so the next page request rebuilds.
        /// </summary>
        private void Debug_ForceRefresh() => lastSearch = null;

        private void Debug_OnInspectorGUI()
        {
            Debug_TryRefresh();
        }

        /// <summary>
        /// Rebuilds when the count changed or any id is missing from the cache or shows a different
        /// count; each lookup scans the cache.
        /// </summary>
        private void Debug_TryRefresh()
        {
            bool needRebuild = false;

            if (lastItemCount != items.Count)
            {
                needRebuild = true;
                lastItemCount = items.Count;
            }

            foreach (var kv in items)
            {
                var existing = debugFilteredCache.FirstOrDefault(x => x.id == kv.Key);
                if (existing == null || existing.count != kv.Value.count)
                {
                    needRebuild = true;
                    break;
                }
            }

            if (needRebuild) Debug_RebuildFilteredList();
        }
        
        private void InventoryAdd(T item, int range = 1)
        {
            if (item == null) return;
            Add(item, range);
        }
        
        /// <summary>
        /// Remove still fails quietly when the count is below range.
        /// </summary>
        private void InventoryRemove(T item, int range = 1)
        {
            if (item == null) return;

            if (Has(item, 1))
                Remove(item, range);
        }

        protected abstract int GetItemGroup(T item);
        
        /// <summary>
        /// The returned id is the dictionary key and the identity used by group lookups and
        /// selection matching.
        /// </summary>
        protected abstract string GetItemId(T item);
        
        protected abstract T CreateRuntimeInstance(T item);
        
        protected abstract bool IsStackable(T item);
        
        /* IEnumerable<KeyValuePair<T,int>> *******************************************************/
        public IEnumerator<KeyValuePair<T, int>> GetEnumerator()
        {
            foreach (var v in items.Values)
                yield return new KeyValuePair<T, int>(v.item, v.count);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /************************************************************** IEnumerable<KeyValuePair<T,int>> */
        
        /*******************************************************/
        // Observer pattern
        public interface IObserver { void OnStateChanged(int count); }
        
        /// <summary>
        /// Keyed by id, so subscriptions outlive removal of the entry and apply again if it is
        /// re-added; one observer added twice is called twice.
        /// </summary>
        private readonly Dictionary<string, List<IObserver>> observers = new();

        public void Subscribe(T item, IObserver observer)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if(observer == null) throw new ArgumentNullException(nameof(observer));
            var id = GetItemId(item);
            if (!observers.TryGetValue(id, out var list))
                observers[id] = list = new List<IObserver>();
            list.Add(observer);
        }

        public void Unsubscribe(T item, IObserver observer)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if(observer == null) throw new ArgumentNullException(nameof(observer));
            if (observers.TryGetValue(GetItemId(item), out var list))
                list.Remove(observer);
        }

        /// <summary>
        /// Observers are called on a copy of the list, so they can subscribe or unsubscribe during
        /// the callback.
        /// </summary>
        private void Notify(string id, int count)
        {
            if (observers.TryGetValue(id, out var list))
            foreach (var o in list.ToArray())
                o.OnStateChanged(count);

            if (items.TryGetValue(id, out var entry))
                OnCountChanged?.Invoke(entry.item, count);
        }
        /************************************************************** Observer pattern */
        
        /* ~~ Per Each Group Click Logic ~~ *********************************************/
        private readonly Dictionary<int, List<T>> _itemsByGroup = new();
        
        /// <summary>
        /// Remembers the selected item of each group; kept only for groups that have items.
        /// </summary>
        private readonly Dictionary<int, T> _lastSelectedInGroups = new();
        
        /// <summary>
        /// -1 means no group has been used yet or none is left.
        /// </summary>
        private int _lastUsedGroup = -1;
    
        public event Action<T> OnCellSelected;
        /// <summary>
        /// Raised only by NotifyCellCountChanged, not by Add or Remove.
        /// </summary>
        public event Action<T> OnCellCountChanged;

        public Dictionary<int, T> GetLastSelectedInGroups() => _lastSelectedInGroups;
        
        /// <summary>
        /// False for an unknown or empty group.
        /// </summary>
        public bool TryGetFirstInGroup(int groupId, out T item)
        {
            var list = GetGroupList(groupId);

            item = list is { Count: > 0 } ? list[0] : default;
            return item != null;
        }
        
        /// <summary>
        /// Matches by id in the first group, in enumeration order, that holds it, and makes that
        /// group's stored item the selection. An unmatched or null item leaves all selection state
        /// untouched.
        /// </summary>
        public void SetLastSelectedGlobal(T item)
        {
            if(item == null) return;
            
            string itemId = GetItemId(item);
            
            foreach (var (group, list) in _itemsByGroup)
            {
                if(list == null || list.Count == 0) continue;

                var found = list.FirstOrDefault(i => GetItemId(i) == itemId);
                if (found != null)
                {
                    _lastSelectedInGroups[group] = found;
                    _lastUsedGroup = group;
                    
                    UpdateLastSelectedGlobal(found);
                    break;
                }
            }
        }// SetLastSelectedGlobal(item)

        /// <summary>
        /// Every add makes the group's remembered item the global selection and fires
        /// OnCellSelected; e.g. group 2 holding A with A selected, adding B gives [A, B] and A
        /// stays selected.
        /// </summary>
        private void AddToGroup(T item)
        {
            if(item == null) return;
            int group = GetItemGroup(item);
            
            var list = GetGroupList(group, true);
            if(!list.Contains(item)) list.Add(item);
            
            _lastSelectedInGroups
                .TryAdd(group, list[0]);
            // Global
            SetLastSelectedGlobal(_lastSelectedInGroups[group]);

            if(_lastUsedGroup == -1)
                _lastUsedGroup = group;
        }

        /// <summary>
        /// Removes the item from its group and moves any selection or last used group that pointed
        /// at it to a remaining item.
        /// </summary>
        private void RemoveFromGroup(T item)
        {
            if(item == null) return;
            
            int group = GetItemGroup(item);
            
            var list = GetGroupList(group);
            if(list == null) return;

            list.Remove(item);
            if (list.Count == 0)
            {
                _itemsByGroup.Remove(group);
                _lastSelectedInGroups.Remove(group);
            }
            else if (Equals(_lastSelectedInGroups.GetValueOrDefault(group), item))
            {
                _lastSelectedInGroups[group] = list[0];
            }
            
            if(Equals(_lastSelectedGlobal, item))
                SetLastSelectedGlobal(GetFirstGlobal());

            if(_lastUsedGroup == group)
                _lastUsedGroup = _itemsByGroup.Keys.DefaultIfEmpty(-1).First();
        }

        // nextitembygroup
        public T NextItemByGrp(int grp)
        {
            // Selecting a group that was not the last used one returns its remembered item
            // unchanged; a repeated call on the same group advances to the next item.
            var currentSelected =
                _lastSelectedInGroups.GetValueOrDefault(grp);
            
            if (grp != _lastUsedGroup)
            {
                _lastUsedGroup = grp;
                
                SetLastSelectedGlobal(currentSelected);
            
                return currentSelected;
            }
            
            var next = GetNextItemInGroup(currentSelected, grp);
            if (next != null)
                _lastSelectedInGroups[grp] = next;
            
            SetLastSelectedGlobal(next);
            
            return next;
        }// NextItemByGrp
        
        /// <summary>
        /// Finds the current item by id; an unknown or null current item restarts at the group's
        /// first item.
        /// </summary>
        private T GetNextItemInGroup(T current, int grp)
        {
            var list = GetGroupList(grp);
            if (list is not { Count: > 0 })
                return default;

            if (current == null)
                return list[0];
            
            int index = list.FindIndex(i =>
                GetItemId(i) == GetItemId(current));

            // Wraps around, e.g. index 2 in a list of 3 gives (2 + 1) % 3 = 0.
            return index >= 0
                ? list[(index + 1) % list.Count]
                : list[0];
        }
        
        // Global
        private T _lastSelectedGlobal;
        
        public T GetLastSelectedGlobal() => _lastSelectedGlobal;
        
        /// <summary>
        /// The only place that changes the global selection, so every change raises OnCellSelected.
        /// </summary>
        private void UpdateLastSelectedGlobal(T item)
        {
            _lastSelectedGlobal = item;
            
            NotifyCellSelected(_lastSelectedGlobal);
        }
        
        private void NotifyCellSelected(T item)
        {
            OnCellSelected?.Invoke(item);
        }

        public void NotifyCellCountChanged(T item)
        {
            OnCellCountChanged?.Invoke(item);
        }
        
        /// <summary>
        /// Resets each group to its first item and the global selection to the first item found.
        /// OnCellSelected is raised again at the end, even with no groups, to initialise views.
        /// </summary>
        public void ResetAllGroups()
        {
            foreach (var (group, list) in _itemsByGroup)
            {
                if(list.Count > 0)
                    _lastSelectedInGroups[group] = list[0];
            }
            
            SetLastSelectedGlobal(GetFirstGlobal());
            
            _lastUsedGroup = _itemsByGroup.Keys.DefaultIfEmpty(-1).First();
            
            // GUI View Initialized
            NotifyCellSelected(_lastSelectedGlobal);
        }
        
        /// <summary>
        /// Returns null for an unknown group unless createIfMissing adds an empty list.
        /// </summary>
        private List<T> GetGroupList(int grp, bool createIfMissing = false)
        {
            if (_itemsByGroup.TryGetValue(grp, out var list))
                return list;

            if (!createIfMissing) return null;
            
            list = new List<T>();
            _itemsByGroup[grp] = list;
            return list;
        }

        /// <summary>
        /// Takes the first item of the first non-empty group in the dictionary's enumeration order,
        /// or default when none exists.
        /// </summary>
        private T GetFirstGlobal()
        {
            foreach (var g in _itemsByGroup.Values)
                if (g.Count > 0) return g[0];
            return default;
        }
        #pragma warning restore IDE1006
    }
}
