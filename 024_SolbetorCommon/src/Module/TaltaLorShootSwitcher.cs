/*
 * Shows one ranged weapon at a time by index and re-raises the shown weapon's raycast hits as its
 * own OnAttackRayCastHandler event, so listeners only need the switcher. Hide removes the relay
 * that Show added.
 */
using System;
using UnityEngine;

namespace Solbetor.Common.Module
{
    public class TaltaLorShootSwitcher : TaltaLorSwitcherBase
    {
        public event Action<TaltaLorWeaponEventArgs> OnAttackRayCastHandler;
        public override void Show(int index)
        {
            if (!TryGetItem(index, out var weapon))
            {
                return;
            }

            HideAll();
            weapon.ShowItem();
            weapon.OnAttackRayCastHandler += OnAttackRayCast;
        }

        /// <summary>
        /// Passes the weapon's args through unchanged.
        /// </summary>
        private void OnAttackRayCast(TaltaLorWeaponEventArgs args)
        {
            OnAttackRayCastHandler?.Invoke(args);
        }

        public override void Hide(int index)
        {
            if (!TryGetItem(index, out var weapon))
            {
                return;
            }
            
            weapon.HideItem();
            weapon.OnAttackRayCastHandler -= OnAttackRayCast;
        }
    }
}
