/*
 * Keeps one melee weapon visible at a time and forwards the visible weapon's overlap-hit events
 * through OnAttackOverlapHandler, so listeners subscribe once to the switcher instead of to each
 * weapon. Hide removes the relay that Show adds.
 */
using System;
using UnityEngine;

namespace Solbetor.Common.Module
{
    public class TaltaLorMeleeSwitcher : TaltaLorSwitcherBase
    {
        public event Action<TaltaLorWeaponEventArgs> OnAttackOverlapHandler;
        public override void Show(int index)
        {
            if (!TryGetItem(index, out var weapon))
            {
                return;
            }

            HideAll();
            weapon.ShowItem();
            weapon.OnAttackOverlapHandler += OnAttackOver;
        }

        /// <summary>
        /// Passes the weapon's args through unchanged.
        /// </summary>
        private void OnAttackOver(TaltaLorWeaponEventArgs args)
        {
            OnAttackOverlapHandler?.Invoke(args);
        }

        public override void Hide(int index)
        {
            if (!TryGetItem(index, out var weapon))
            {
                return;
            }
            
            weapon.HideItem();
            weapon.OnAttackOverlapHandler -= OnAttackOver;
        }
    }
}
