/*
 * Gives each weapon default behavior: no secondary attack, every capability check true, and show
 * or hide by toggling its GameObject. Two events carry TaltaLorWeaponEventArgs for ray-cast and
 * overlap attacks to subscribers, raised only through the public Invoke methods.
 */
using System;
using UnityEngine;

namespace Solbetor.Common.Module
{
    /// <summary>
    /// A single carried weapon. weaponKey is matched by exact string comparison in
    /// TaltaLorSwitcherBase.ShowByWeaponKey.
    /// </summary>
    public abstract class TaltaLorWeaponBase : TaltaLorAnimatorDispatcherResolveInParents
    {
        /// <summary>
        /// Left null, it can only match a null key.
        /// </summary>
        public string weaponKey;
        public event Action<TaltaLorWeaponEventArgs> OnAttackRayCastHandler;
        public event Action<TaltaLorWeaponEventArgs> OnAttackOverlapHandler;

        public abstract void AttackPrimary(Action<string> onExecuted = null);

        public virtual void AttackSecondary(Action<string> onExecuted = null)
        {
        }

        public virtual bool CanAttackPrimary()
        {
            return true;
        }

        public virtual bool CanAttackSecondary()
        {
            return true;
        }

        public virtual bool CanChangeWeapon()
        {
            return true;
        }

        public virtual bool CanMovingWithAttackPrimary()
        {
            return true;
        }

        public virtual bool CanMovingWithAttackSecondary()
        {
            return true;
        }

        private void StopAnimator()
        {
            AnimatorDispatcher.GetAnimator().speed = 0;
        }

        private void StartAnimator()
        {
            AnimatorDispatcher.GetAnimator().speed = 1;
        }

        /// <summary>
        /// Raises with a null-conditional invoke, so with no subscribers the call does nothing.
        /// </summary>
        public void OnAttackRayCastHandlerInvoke(TaltaLorWeaponEventArgs args)
        {
            OnAttackRayCastHandler?.Invoke(args);
        }

        public void OnAttackOverlapHandlerInvoke(TaltaLorWeaponEventArgs args)
        {
            OnAttackOverlapHandler?.Invoke(args);
        }
        
        public virtual void SetTargetTransform(Transform targetTransform)
        {
            
        }

        /// <summary>
        /// Overrides that skip the base call should still toggle activeSelf, since the switcher's
        /// NextShow reads it to decide whether to advance.
        /// </summary>
        public virtual void ShowItem()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideItem()
        {
            gameObject.SetActive(false);
        }
    }
}
