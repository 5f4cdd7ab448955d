/*
 * Tests the inventory trade screen end to end, and checks that the plain Inventory type refuses
 * bad removals. Helpers build ScriptableObject items, starting configs, InventoryMono components
 * and grid panels that share one slot prefab. The trade view's private ViewBinding array is filled
 * through reflection. The trade test activates the scene, steps once so everything starts, and
 * then drives the screen with D and E key taps. It reads what each panel shows through the Icon
 * and Stack children of the filled slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Atomic.Entities;
using Atomic.Game;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AtomicGameInventoryTests
    {
        private static DefaultInventoryItem Item(string name, int typeId)
        {
            var item = ScriptableObject.CreateInstance<DefaultInventoryItem>();
            item.name = name;
            // ItemId and ItemTypeId both get typeId, so each test item is its own type. Each icon
            // is a new 4×4 sprite, so the Shown comparisons can tell the items apart by icon.
            Engine.Set(item, "<ItemId>k__BackingField", typeId);
            Engine.Set(item, "<ItemTypeId>k__BackingField", typeId);
            Engine.Set(item, "<Icon>k__BackingField", Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero));
            return item;
        }

        private static InventoryMono Inventory(GameObject root, string name, params (InventoryItem Item, int Stack)[] items)
        {
            var starting = ScriptableObject.CreateInstance<InventoryItemStarting>();
            // Each tuple becomes one starting entry; for example, (apple, 3) gives an entry of
            // three apples.
            starting.items = items.Select(i => new InventoryItemStarting.ItemEntry { item = i.Item, stack = i.Stack }).ToList();
            var inventory = Engine.Child(root, name).AddComponent<InventoryMono>();
            Engine.Set(inventory, "_startingConfig", starting);
            return inventory;
        }

        /// <summary>A grid panel as the scene holds it: the view, its grid, its focus frame and the slot prefab.</summary>
        private static InventoryUiVew Panel(GameObject root, string name, InventoryUiSlot slotPrefab)
        {
            var go = Engine.Child(root, name);
            var view = go.AddComponent<InventoryUiVew>();
            Engine.Set(view, "_grid", Engine.Child(go, "Grid").AddComponent<InventoryUiGrid>());
            Engine.Set(view, "_focus", go.AddComponent<Image>());
            Engine.Set(view, "_slotPrefab", slotPrefab);
            return view;
        }

        private static InventoryUiSlot SlotPrefab()
        {
            var go = Engine.Prefab("Slot");
            var slot = go.AddComponent<InventoryUiSlot>();
            Engine.Set(slot, "_icon", Engine.Child(go, "Icon").AddComponent<Image>());
            Engine.Set(slot, "_equip", Engine.Child(go, "Equip").AddComponent<Image>());
            Engine.Set(slot, "_stack", Engine.Text(go, "Stack"));
            Engine.Set(slot, "_cursor", Engine.Child(go, "Cursor").AddComponent<Image>());
            return slot;
        }

        /// <summary>Lists the four panels in the trade view's bindings, two columns by two rows each.</summary>
        private static void Bind(InventoryTradeUiView tradeView, params InventoryUiVew[] panels)
        {
            // ViewBinding is a private nested type, so both the array and each of its elements are
            // created through reflection.
            var bindingType = typeof(InventoryTradeUiView).GetNestedType("ViewBinding", BindingFlags.NonPublic);
            var bindings = Array.CreateInstance(bindingType, panels.Length);
            for (var i = 0; i < panels.Length; i++)
            {
                var binding = Activator.CreateInstance(bindingType);
                // The ViewType is the panel's index, so the order of the panels decides each one's
                // role. The test passes Left, LeftTrade, RightTrade and Right as 0 to 3.
                Engine.Set(binding, "type", (InventoryTradeUiView.ViewType)i);
                Engine.Set(binding, "view", panels[i]);
                Engine.Set(binding, "settings", new InventoryUiSettings { columns = 2, rows = 2 });
                bindings.SetValue(binding, i);
            }
            Engine.Set(tradeView, "_bindings", bindings);
        }

        /// <summary>
        /// Keeps only the filled slots and pairs each icon sprite with its stack text, found under
        /// the child names that SlotPrefab gives them.
        /// </summary>
        private static (Sprite Icon, string Stack)[] Shown(InventoryUiVew view) => view.Slots
            .Where(s => s.IsNotEmpty())
            .Select(s => (s.transform.Find("Icon").GetComponent<Image>().sprite, s.transform.Find("Stack").GetComponent<TextMeshProUGUI>().text))
            .ToArray();

        [Fact]
        public void TheTradeScreenShowsIconsAndStacksMovesOneUnitOnEAndTheFocusOnDAndLeavesTheSourcesUnchanged()
        {
            Engine.Fresh();
            // The key taps need a keyboard device, and one is added only when none exists yet.
            if (Keyboard.current == null)
                InputSystem.AddDevice<Keyboard>();
            var sword = Item("Sword", 1);
            var apple = Item("Apple", 2);
            var coin = Item("Coin", 3);
            var root = Engine.SceneRoot();
            var left = Inventory(root, "Player", (apple, 3), (sword, 1));
            var right = Inventory(root, "Trader", (coin, 50));
            // The scene entity, with an items installer on the player's object, is later checked
            // to expose the very same inventory as the InventoryMono.
            var entity = left.gameObject.AddComponent<GameInventorySceneEntity>();
            var itemsInstaller = left.gameObject.AddComponent<GameInventoryItemsInstaller>();
            Engine.Set(itemsInstaller, "_inventory", left);
            Engine.Set(entity, "_installers", new IEntityInstaller[] { itemsInstaller });
            var slot = SlotPrefab();
            var ui = Engine.Child(root, "TradeScreen");
            var panels = new[] { "Left", "LeftTrade", "RightTrade", "Right" }.Select(n => Panel(ui, n, slot)).ToArray();
            var tradeView = ui.AddComponent<InventoryTradeUiView>();
            Bind(tradeView, panels);
            var presentation = ui.AddComponent<InventoryTradePresentation>();
            Engine.Set(presentation, "_inventoryLeft", left);
            Engine.Set(presentation, "_inventoryRight", right);
            Engine.Set(presentation, "_inventoryView", tradeView);
            root.SetActive(true);
            EngineLoop.Step();

            Assert.Same(left.Inventory, entity.GetInventory());
            // The expected order puts the sword (id 1) before the apples (id 2), not the order of
            // the starting list. The trader's coins appear only in the Right panel.
            Assert.Equal(new[] { (sword.Icon, "1"), (apple.Icon, "3") }, Shown(panels[0]));
            Assert.Equal(new[] { (coin.Icon, "50") }, Shown(panels[3]));
            Assert.Empty(Shown(panels[1]));

            // D moves the focus and E moves a single unit: the left panel drops from three apples
            // to two, and the left trade panel shows one.
            Engine.Tap("D");
            Engine.Tap("E");

            Assert.Equal(new[] { (sword.Icon, "1"), (apple.Icon, "2") }, Shown(panels[0]));
            Assert.Equal(new[] { (apple.Icon, "1") }, Shown(panels[1]));

            // The second D and E return that unit, so the left panel shows three apples again and
            // the trade panel is empty.
            Engine.Tap("D");
            Engine.Tap("E");

            Assert.Equal(new[] { (sword.Icon, "1"), (apple.Icon, "3") }, Shown(panels[0]));
            Assert.Empty(Shown(panels[1]));
            // Both source inventories end with their starting counts.
            Assert.Equal(3, left.Inventory.ItemCount(apple));
            Assert.Equal(50, right.Inventory.ItemCount(coin));
        }

        [Fact]
        public void RemovingMoreThanIsHeldChangesNothing()
        {
            var inventory = new Inventory<string>();
            inventory.Add("Apple", 2);
            var events = 0;
            inventory.OnCountChanged += (_, _) => events++;
            inventory.OnRemoved += _ => events++;

            // Asking for three apples when two are held returns false, and so does asking for an
            // item never added. Either way the count must stay the same and no OnCountChanged or
            // OnRemoved event may fire.
            Assert.False(inventory.Remove("Apple", 3));
            Assert.False(inventory.Remove("Pear"));

            Assert.Equal(2, inventory.ItemCount("Apple"));
            Assert.Equal(0, events);
        }
    }
}
