/*
 * Flattens trees of item assets into an id lookup or into an IInventoryRegister. An InventoryItem
 * is one leaf, and an InventoryItemCollection walks its nested sources recursively;
 * InventoryItemDatabase builds its id dictionary lazily on first lookup, and InventoryItemStarting
 * pushes entries with stack counts into a register. InventoryIdGen packs four byte-sized parts
 * into one int id.
 */
namespace Atomic.Game
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public interface IInventoryRegister
    {
        void AddInventoryItemRange(InventoryItem item, int range = 1);
    }

    #region Util

    public class InventoryItemDefaultComparer : IComparer<InventoryItem>
    {
        /// <summary>
        /// Orders by type, then category, then subcategory; ItemId and variant are ignored, so two
        /// variants of one subcategory compare as equal (0).
        /// </summary>
        public int Compare(InventoryItem a, InventoryItem b)
        {
            var c = a.ItemTypeId.CompareTo(b.ItemTypeId);
            if (c != 0) return c;

            c = a.ItemCategoryId.CompareTo(b.ItemCategoryId);
            if (c != 0) return c;

            return a.ItemSubCategoryId.CompareTo(b.ItemSubCategoryId);
        }
    }

    public static class InventoryIdGen
    {
        private const int VariantShift = 0;
        private const int SubCategoryShift = 8;
        private const int CategoryShift = 16;
        private const int TypeShift = 24;

        /// <summary>
        /// Each part is expected in 0..255 and is not masked, so a subCategory of 256 would spill
        /// into the category byte. Example: CreateId(1, 2, 3, 4) is 0x01020304, which is 16909060.
        /// </summary>
        public static int CreateId(int type, int category, int subCategory, int variant)
        {
            return (type << TypeShift)
                 | (category << CategoryShift)
                 | (subCategory << SubCategoryShift)
                 | (variant << VariantShift);
        }

        /// <summary>
        /// Inverse of CreateId: each field is shifted down and masked to its low byte, so 16909060
        /// gives type 1, category 2, subCategory 3, variant 4.
        /// </summary>
        public static void ExtractId(int id, out int type, out int category, out int subCategory, out int variant)
        {
            type = (id >> TypeShift) & 0xFF;
            category = (id >> CategoryShift) & 0xFF;
            subCategory = (id >> SubCategoryShift) & 0xFF;
            variant = id & 0xFF;
        }

        public static int ExtractType(int id) => (id >> TypeShift) & 0xFF;

        public static int ExtractCategory(int id) => (id >> CategoryShift) & 0xFF;

        public static int ExtractSubCategory(int id) => (id >> SubCategoryShift) & 0xFF;

        public static int ExtractVariant(int id) => id & 0xFF;
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class InventoryItemIdsAttribute : System.Attribute
    {
    }

    public abstract class InventoryItem : InventoryItemSource
    {
        [field: SerializeField] public string ItemKey                       { get; private set; }
        [field: SerializeField] public int    ItemId                        { get; private set; }
        [field: SerializeField] public int    ItemTypeId                    { get; private set; }
        [field: SerializeField] public int    ItemCategoryId                { get; private set; }
        [field: SerializeField] public int    ItemSubCategoryId             { get; private set; }
        [field: SerializeField] public int    ItemVariantId                 { get; private set; }
        [field: SerializeField] public string Title                         { get; private set; }
        [field: SerializeField, TextArea] public string Description         { get; private set; }
        [field: SerializeField] public Sprite Icon                          { get; private set; }
        [field: SerializeField] public bool IsStackable                    { get; private set; } = true;

        /// <summary>
        /// An override of Reset therefore runs both when the asset is reset and whenever it is
        /// edited in the inspector.
        /// </summary>
        protected virtual void OnValidate() { Reset(); }

        protected virtual void Reset() { }

        public override void AddToDatabase(Dictionary<int, InventoryItem> database)
        {
            // TryAdd keeps the first item registered for an ItemId; a later item with the same id
            // is skipped without error.
            database.TryAdd(ItemId, this);
        }

        public override void AddInventoryItemRange(IInventoryRegister inventoryRegister, int stack)
        {
            inventoryRegister.AddInventoryItemRange(this, stack);
        }
    }

    [CreateAssetMenu(fileName = "InventoryItemCollection", menuName = "Atomic/GameInventory/Item/InventoryItemCollection")]
    public class InventoryItemCollection : InventoryItemSource
    {
        public InventoryItemSource[] items;
        public override void AddToDatabase(Dictionary<int, InventoryItem> database)
        {
            // Null entries and other source types are skipped; a collection must not contain
            // itself, directly or through nested collections, or the recursion never ends.
            foreach (var item in items)
            {
                // Leaf items are added directly, not through their own AddToDatabase, so an
                // override of that method in an item subclass is not used on this path.
                if (item is InventoryItem sub)
                    database.TryAdd(sub.ItemId, sub);
                else if (item is InventoryItemCollection collection)
                    collection.AddToDatabase(database);
            }
        }

        /// <summary>
        /// Every leaf gets the same stack: stack 3 on a collection of two items registers each item
        /// with 3.
        /// </summary>
        public override void AddInventoryItemRange(IInventoryRegister inventoryRegister, int stack)
        {
            foreach (var item in items)
            {
                if (item is InventoryItem sub)
                    inventoryRegister.AddInventoryItemRange(sub, stack);
                else if (item is InventoryItemCollection collection)
                    collection.AddInventoryItemRange(inventoryRegister, stack);
            }
        }
    }

    [CreateAssetMenu(fileName = "InventoryItemDatabase", menuName = "Atomic/GameInventory/Item/InventoryItemDatabase")]
    public class InventoryItemDatabase : ScriptableObject
    {
        [SerializeField] private InventoryItemSource[] _items;
        private Dictionary<int, InventoryItem> _mapItems;

        /// <summary>
        /// Builds the cache once; because of the null check, later changes to _items are not picked
        /// up, and duplicate ids keep the first source listed.
        /// </summary>
        private void CreateCacheItems()
        {
            if (_mapItems != null) return;
            _mapItems = new Dictionary<int, InventoryItem>();
            foreach (var item in _items)
                item.AddToDatabase(_mapItems);
        }

        public bool TryGet(int id, out InventoryItem item)
        {
            CreateCacheItems();
            return _mapItems.TryGetValue(id, out item);
        }

        /// <summary>
        /// Returns a new list each call, in dictionary enumeration order; sort with
        /// InventoryItemDefaultComparer when a stable order matters.
        /// </summary>
        public List<InventoryItem> GetAll()
        {
            CreateCacheItems();
            return _mapItems.Values.ToList();
        }
    }

    [System.Serializable]
    public abstract class InventoryItemSource : ScriptableObject
    {
        public abstract void AddToDatabase(Dictionary<int, InventoryItem> database);
        public abstract void AddInventoryItemRange(IInventoryRegister  inventoryRegister, int stack);
    }

    [CreateAssetMenu(fileName = "InventoryItemStarting", menuName = "Atomic/GameInventory/Item/InventoryItemStarting")]
    public class InventoryItemStarting : ScriptableObject
    {
        [System.Serializable]
        public class ItemEntry
        {
            public InventoryItemSource item;
            public int stack = 1;
        }
        public List<ItemEntry> items;

        /// <summary>
        /// Each entry forwards its own stack count; an entry with no item assigned throws a
        /// NullReferenceException.
        /// </summary>
        public void AddTo(IInventoryRegister inventoryRegister)
        {
            foreach (var entry in items)
            {
                entry.item.AddInventoryItemRange(inventoryRegister, entry.stack);
            }
        }
    }
    #endregion
}
