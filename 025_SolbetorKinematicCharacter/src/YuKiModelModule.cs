/*
 * At Install, builds one hidden model under the view model for each configured asset and sets up
 * its animator. ModelSetupAsCurrent hands the model at the current index to the view model and
 * notifies the owner. The resulting model-changed event resizes the motor capsule from that
 * model's config. Animator enable changes reported by the view model switch the motor on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Common.Module;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiModelModule : YuKiCharacterModule
    {
        [SerializeField] private YuKiViewModel _viewModel;
        [SerializeField] private YuKiModelConfigSo[] _modelConfigs;
        /// <summary>
        /// Filled in the same order as _modelConfigs, so an index means the same thing in both.
        /// </summary>
        private readonly List<Transform> _models = new List<Transform>();
        private int _currentModelIndex;
        public YuKiViewModel ViewModel => _viewModel;
        
        public override void Install(YuKiCharacter character)
        {
            base.Install(character);
            Owner.OnCurrentModelChanged += OnCurrentModelChanged;
            _viewModel.OnAnimatorEnabledChanged += OnAnimatorEnabledChanged;
            
            CreateModels();
        }

        private void OnCurrentModelChanged()
        {
            var modelConfig = _viewModel.CurrentModelConfig;
            // Without a model config the capsule keeps its current size.
            if (!modelConfig) return;
            Owner.Motor.SetCapsuleDimensions(
                modelConfig.ModelConfigSo.colliderCapsuleRadius, 
                modelConfig.ModelConfigSo.colliderCapsuleHeight);
        }

        public override void Dispose()
        {
            Owner.OnCurrentModelChanged -= OnCurrentModelChanged;
            _viewModel.OnAnimatorEnabledChanged -= OnAnimatorEnabledChanged;
        }
        
        private void OnAnimatorEnabledChanged(bool value)
        {
            // The view model reports false while it swaps models, so the motor is disabled until
            // the new model reports true.
            Owner.Motor.enabled = value;
        }

        private void CreateModels()
        {
            foreach (var configSo in _modelConfigs)
            {
                AppendModelToView(configSo);
            }
        }

        private void AppendModelToView(YuKiModelConfigSo configSo)
        {
            var model = _viewModel.transform.ExtFindOrCreate(configSo.modelPrefab);
            // Models start inactive; the view model activates only the current one.
            model.gameObject.SetActive(false);
            
            var dispatcher = model.gameObject.ExtGetOrCreateComponent<TaltaLorAnimatorDispatcherCommon>();
            // Only when an override asset is given; otherwise the prefab's own controller stays.
            if (configSo.animatorController)
            {
                // AnimationClip Override
                var animatorOverrideController = new AnimatorOverrideController(configSo.animatorController.runtimeAnimatorController);
                // Copies the asset's clip pairs into a new override controller built on the same
                // base controller, so each model gets its own instance.
                var clips = new List<KeyValuePair<AnimationClip, AnimationClip>>();
                configSo.animatorController.GetOverrides(clips);
                animatorOverrideController.ApplyOverrides(clips);
                dispatcher.GetAnimator().runtimeAnimatorController = animatorOverrideController;
            }
            
            dispatcher.GetAnimator().avatar = configSo.avatar;
            // Root motion is off because the motor moves the character; the animator updates in
            // the physics step.
            dispatcher.GetAnimator().applyRootMotion = false;
            dispatcher.GetAnimator().animatePhysics = false;
            dispatcher.GetAnimator().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            dispatcher.GetAnimator().updateMode = AnimatorUpdateMode.AnimatePhysics;
            
            model.gameObject.ExtGetOrCreateComponent<YuKiModelConfig>().ModelConfigSo = configSo;
            foreach (var childPrefab in configSo.childrenPrefabs)
            {
                model.transform.ExtFindOrCreate(childPrefab);
            }
            
            // Appended even when the prefab was found rather than created.
            _models.Add(model);
        }

        public void ModelSetupAsCurrent()
        {
            // An invalid index, such as when no models exist, leaves the current model unchanged.
            if (_models.ExtIsValidIndex(_currentModelIndex))
            {
                _viewModel.CurrentModel = _models[_currentModelIndex];
                Owner.OnCharacterCycleModelChanged();
            }
        }

        public void ModelNext()
        {
            // The index is advanced using the model count, then rebound; ModelSetupAsCurrent
            // ignores the result if it is not a valid index.
            _currentModelIndex.ExtIncreaseCycle(_models.Count);
            ModelSetupAsCurrent();
        }
    }
}
