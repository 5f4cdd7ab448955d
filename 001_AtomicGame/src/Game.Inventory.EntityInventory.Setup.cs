/*
 * Exposes three inventory slots on an IGameInventory entity as typed extension methods, and
 * supplies scene installers that fill them. Each slot's integer key is computed once by
 * EntityNames.NameToId from the field's name, and every accessor forwards to the entity's generic
 * value store under that key. GameInventoryDatabaseInstaller puts the item database on the entity,
 * and GameInventoryItemsInstaller adds the item list and its filter, both taken from one
 * InventoryMono.
 */
using System.Runtime.CompilerServices;
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using UnityEngine.Rendering;

namespace Atomic.Game
{
    public static class GameInventoryAPI {
        /// <summary>
        /// The key is derived from the field's own name through nameof, so renaming a field also
        /// changes the key it resolves to.
        /// </summary>
        public static readonly int InventoryDatabase = EntityNames.NameToId(nameof(InventoryDatabase));
        public static readonly int Inventory         = EntityNames.NameToId(nameof(Inventory));
        public static readonly int InventoryFilter   = EntityNames.NameToId(nameof(InventoryFilter));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static InventoryItemDatabase GetInventoryDatabase(this IGameInventory entity) => entity.GetValue<InventoryItemDatabase>(InventoryDatabase);

        /// <summary>
        /// Use the Try form when the slot may be absent; it reports presence through its bool
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInventoryDatabase(this IGameInventory entity, out InventoryItemDatabase value) => entity.TryGetValue(InventoryDatabase, out value);

        /// <summary>
        /// The explicit cast to object routes the call to the object-typed AddValue overload;
        /// SetValue below does the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInventoryDatabase(this IGameInventory entity, InventoryItemDatabase value) => entity.AddValue(InventoryDatabase, (object)value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInventoryDatabase(this IGameInventory entity) => entity.HasValue(InventoryDatabase);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInventoryDatabase(this IGameInventory entity) => entity.DelValue(InventoryDatabase);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInventoryDatabase(this IGameInventory entity, InventoryItemDatabase value) => entity.SetValue(InventoryDatabase, (object)value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static InventoryItems GetInventory(this IGameInventory entity) => entity.GetValue<InventoryItems>(Inventory);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInventory(this IGameInventory entity, out InventoryItems value) => entity.TryGetValue(Inventory, out value);

        /// <summary>
        /// Same pattern as the database slot, keyed by Inventory and typed as InventoryItems.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInventory(this IGameInventory entity, InventoryItems value) => entity.AddValue(Inventory, (object)value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInventory(this IGameInventory entity) => entity.HasValue(Inventory);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInventory(this IGameInventory entity) => entity.DelValue(Inventory);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInventory(this IGameInventory entity, InventoryItems value) => entity.SetValue(Inventory, (object)value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static InventoryFilterItems GetInventoryFilter(this IGameInventory entity) => entity.GetValue<InventoryFilterItems>(InventoryFilter);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInventoryFilter(this IGameInventory entity, out InventoryFilterItems value) => entity.TryGetValue(InventoryFilter, out value);

        /// <summary>
        /// Filter slot accessors, keyed by InventoryFilter; kept under their own key so the filter
        /// can be set independently of the item list.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInventoryFilter(this IGameInventory entity, InventoryFilterItems value) => entity.AddValue(InventoryFilter, (object)value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInventoryFilter(this IGameInventory entity) => entity.HasValue(InventoryFilter);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInventoryFilter(this IGameInventory entity) => entity.DelValue(InventoryFilter);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInventoryFilter(this IGameInventory entity, InventoryFilterItems value) => entity.SetValue(InventoryFilter, (object)value);
    }

    public class GameInventoryDatabaseInstaller : SceneEntityInstaller<IGameInventory>
    {
        [SerializeField] private InventoryMonoDatabase _database;

        public override void Install(IGameInventory entity)
        {
            // The serialized InventoryMonoDatabase must be assigned in the inspector, or reading
            // Db throws a NullReferenceException.
            entity.AddInventoryDatabase(_database.Db);
        }
    }

    public class GameInventoryItemsInstaller : SceneEntityInstaller<IGameInventory>
    {
        [SerializeField] private InventoryMono _inventory;

        public override void Install(IGameInventory entity)
        {
            // Initialize runs only in play mode; in the editor the slots receive whatever
            // Inventory and InventoryFilter already hold, uninitialized.
            if (AtomicUtils.IsPlayMode())
            {
                _inventory.Initialize();
            }
            
            // Inventory and filter are both read from the same InventoryMono, so the two slots
            // come from one source.
            entity.AddInventory(_inventory.Inventory);
            entity.AddInventoryFilter(_inventory.InventoryFilter);
        }
    }
}
