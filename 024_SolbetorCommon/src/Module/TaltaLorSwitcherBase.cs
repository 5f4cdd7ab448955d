/*
 * Keeps an indexed list of weapon children and forwards attack and capability calls to the item at
 * the current index. Awake fills the list once and hides each item through the subclass Hide.
 * NextShow and ShowByWeaponKey change the index, and TryIsShown reads activeSelf, so cycling
 * behaves as designed only if Show and Hide toggle the item's GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    /// <summary>
    /// Base for a holder of weapons. Its direct children carrying a TaltaLorWeaponBase are the items,
    /// and subclasses decide how an index is shown or hidden.
    /// </summary>
    public abstract class TaltaLorSwitcherBase : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Starts at 0; with no children every lookup through it fails.
        /// </summary>
        private int _currentItemIndex = 0;
        private readonly List<TaltaLorWeaponBase> _items = new List<TaltaLorWeaponBase>();

        private void Awake()
        {
            // Scans only direct children, in sibling order, which fixes each item's index.
            foreach (Transform child in transform)
            {
                if (child.TryGetComponent<TaltaLorWeaponBase>(out var weaponBase))
                {
                    _items.Add(weaponBase);
                }
            }

            HideAll();
        }

        private string GetWeaponKey(TaltaLorWeaponBase item)
        {
            return item.weaponKey;
        }

        public abstract void Show(int index);
        public abstract void Hide(int index);

        /// <summary>
        /// With no current item the call is dropped and onExecuted never runs.
        /// </summary>
        public void AttackPrimary(Action<string> onExecuted = null)
        {
            if (!TryGetCurrentItem(out var item))
            {
                return;
            }

            item.AttackPrimary(onExecuted);
        }

        public void AttackSecondary(Action<string> onExecuted = null)
        {
            if (!TryGetCurrentItem(out var item))
            {
                return;
            }

            item.AttackSecondary(onExecuted);
        }

        /// <summary>
        /// Attack checks answer false with no current item; the movement and weapon-change checks
        /// below answer true.
        /// </summary>
        public bool CanAttackPrimary()
        {
            if (!TryGetCurrentItem(out var item))
            {
                return false;
            }

            return item.CanAttackPrimary();
        }

        public bool CanAttackSecondary()
        {
            if (!TryGetCurrentItem(out var item))
            {
                return false;
            }

            return item.CanAttackSecondary();
        }

        public bool CanMovingWithAttackPrimary()
        {
            if (!TryGetCurrentItem(out var item))
            {
                return true;
            }

            return item.CanMovingWithAttackPrimary();
        }

        public bool CanMovingWithAttackSecondary()
        {
            if (!TryGetCurrentItem(out var item))
            {
                return true;
            }

            return item.CanMovingWithAttackSecondary();
        }

        public bool CanChangeWeapon()
        {
            if (!TryGetCurrentItem(out var item))
            {
                return true;
            }

            return item.CanChangeWeapon();
        }

        public virtual void HideAll()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                Hide(i);
            }
        }

        public void NextShow()
        {
            // An existing but inactive current item is shown in place; otherwise Hide(current)
            // runs, ExtIncreaseCycle gets the index and item count, then Show runs. With three
            // items and item 0 active, Hide(0) comes first.
            if (TryIsShown(_currentItemIndex, out var isShown) && !isShown)
            {
                Show(_currentItemIndex);
            }
            else
            {
                Hide(_currentItemIndex);
                _currentItemIndex.ExtIncreaseCycle(_items.Count);
                Show(_currentItemIndex);
            }
        }

        public bool ShowByWeaponKey(string weaponKey, Action onBeforeShow)
        {
            // Runs before the search, so on no match nothing stays shown and the index is
            // unchanged; with an empty list Hide gets an index with no item.
            Hide(_currentItemIndex);

            for (var i = 0; i < _items.Count; i++)
            {
                // Exact string equality, first match wins, so duplicate keys resolve to the lowest
                // index.
                if (TryGetItem(i, out var item) && GetWeaponKey(item) == weaponKey)
                {
                    onBeforeShow?.Invoke();
                    _currentItemIndex = i;
                    Show(_currentItemIndex);
                    return true;
                }
            }

            return false;
        }

        private bool TryIsShown(int index, out bool shown)
        {
            if (!TryGetItem(index, out var item))
            {
                shown = false;
                return false;
            }

            shown = item.gameObject.activeSelf;
            return true;
        }

        protected bool TryGetItem(int index, out TaltaLorWeaponBase item)
        {
            if (index >= 0 && index < _items.Count)
            {
                item = _items[index];
                return true;
            }

            item = null;
            return false;
        }

        public bool TryGetCurrentItem(out TaltaLorWeaponBase item)
        {
            return TryGetItem(_currentItemIndex, out item);
        }

        /// <summary>
        /// False both with no current item and with one that is not a T, since the as cast yields
        /// null.
        /// </summary>
        public bool TryGetCurrentItem<T>(out T item) where T : TaltaLorWeaponBase
        {
            TryGetCurrentItem(out var current);
            item = current as T;
            return item != null;
        }
    }
}
