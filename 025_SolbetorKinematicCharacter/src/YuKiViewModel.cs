/*
 * Holds the active character model and the components cached from it. Assigning CurrentModel tears
 * down the previous model: it clears weapon effects, hides the model, unsubscribes its handlers
 * and reports the animator as disabled. For a non-null new model it caches the dispatcher and
 * config, registers weapon effects and routes shoot and melee hits to the effect manager. It can
 * also rebuild the ragdoll, and activates the model last. Listeners of OnAnimatorEnabledChanged
 * receive false and then true across a swap.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Solbetor.Common;
using Solbetor.Common.Module;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    public sealed class YuKiViewModel : TaltaLorMonoBehaviour
    {
        private Transform _currentModel;
        public event Action<bool> OnAnimatorEnabledChanged;

        /// <summary>
        /// One manager serves every model and is cleared on each swap.
        /// </summary>
        private readonly TaltaLorWeaponEffectManager _weaponEffectManager = new TaltaLorWeaponEffectManager();
        
        private TaltaLorAnimatorDispatcherCommon _currentAnimatorDispatcher;
        private YuKiModelConfig _currentModelConfig;
        private TaltaLorShootSwitcher _currentShootSwitcher;
        private TaltaLorMeleeSwitcher _currentMeleeSwitcher;

        public TaltaLorAnimatorDispatcherCommon CurrentAnimatorDispatcher => _currentAnimatorDispatcher;
        public YuKiModelConfig CurrentModelConfig => _currentModelConfig;
        public TaltaLorShootSwitcher CurrentShootSwitcher => _currentShootSwitcher;
        public TaltaLorMeleeSwitcher CurrentMeleeSwitcher => _currentMeleeSwitcher;

        public Transform CurrentModel
        {
            get => _currentModel;
            set
            {
                _weaponEffectManager.Clear();
                
                if (_currentModel)
                {
                    _currentModel.gameObject.SetActive(false);
                }
                if (_currentAnimatorDispatcher)
                {
                    _currentAnimatorDispatcher.OnAnimatorEnabledChanged -= AnimatorEnabledChangedHandle;
                    // Listeners get false before the old model is released.
                    AnimatorEnabledChangedHandle(false);
                }

                if (_currentMeleeSwitcher)
                {
                    _currentMeleeSwitcher.OnAttackOverlapHandler -= OnAttackOverlapHandler;
                }
                if (_currentShootSwitcher)
                {
                    _currentShootSwitcher.OnAttackRayCastHandler -= OnAttackRayCastHandler;
                }
                
                // Cleared so that assigning null leaves no stale references.
                _currentAnimatorDispatcher = null;
                _currentModelConfig = null;
                _currentShootSwitcher = null;
                _currentMeleeSwitcher = null;
                
                _currentModel = value;
                
                if (_currentModel)
                {
                    // The new model is expected to carry both the dispatcher and the model config,
                    // since both are used without a null check.
                    _currentAnimatorDispatcher = _currentModel.GetComponent<TaltaLorAnimatorDispatcherCommon>();
                    _currentAnimatorDispatcher.OnAnimatorEnabledChanged += AnimatorEnabledChangedHandle;
                    // Raised directly at attach time rather than waiting for the dispatcher's own
                    // event.
                    AnimatorEnabledChangedHandle(true);
                    
                    _currentModelConfig = _currentModel.GetComponent<YuKiModelConfig>();

                    _weaponEffectManager.Clear();
                    _weaponEffectManager.Register(_currentModelConfig.ModelConfigSo.weaponEffects);
                    
                    // true includes inactive children, since the model is still inactive here.
                    _currentShootSwitcher = _currentModel.GetComponentInChildren<TaltaLorShootSwitcher>(true);
                    if (_currentShootSwitcher)
                    {
                        _currentShootSwitcher.OnAttackRayCastHandler += OnAttackRayCastHandler;
                    }
                    _currentMeleeSwitcher = _currentModel.GetComponentInChildren<TaltaLorMeleeSwitcher>(true);
                    if (_currentMeleeSwitcher)
                    {
                        _currentMeleeSwitcher.OnAttackOverlapHandler += OnAttackOverlapHandler;
                    }

                    // The ragdoll is rebuilt before the model is activated.
                    if (_currentModelConfig.ModelConfigSo.isHumanRagdollAutoBuild)
                    {
                        _currentAnimatorDispatcher.GetRagdoll().RagdollHumanReBuild();
                    }

                    // Activated only after all wiring is done.
                    _currentModel.gameObject.SetActive(true);
                }
            }
        }
        
        private void AnimatorEnabledChangedHandle(bool value)
        {
            OnAnimatorEnabledChanged?.Invoke(value);
        }

        /// <summary>
        /// Raycast and overlap hits both go to the same effect manager.
        /// </summary>
        private void OnAttackRayCastHandler(TaltaLorWeaponEventArgs args)
        {
            _weaponEffectManager.InvokeHit(args);
        }

        private void OnAttackOverlapHandler(TaltaLorWeaponEventArgs args)
        {
            _weaponEffectManager.InvokeHit(args);
        }
    }
}
