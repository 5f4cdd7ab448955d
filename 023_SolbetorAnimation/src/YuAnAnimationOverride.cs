/*
 * Component that needs a TaltaLorAnimatorDispatcher beside it. On Awake or SetConfig it builds one
 * AnimatorOverrideController from the config's base controller. It installs that controller on the
 * dispatcher's Dispatcher, then copies every key and clip pair from the config's animation set
 * into it.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    [RequireComponent(typeof(TaltaLorAnimatorDispatcher))]
    public sealed class YuAnAnimationOverride : TaltaLorMonoBehaviour
    {
		[SerializeField] private YuAnAnimationOverrideConfig _config;
		private TaltaLorAnimatorDispatcher _animatorDispatcher;
		private AnimatorOverrideController _overrideController;

		public YuAnAnimationOverrideConfig Config => _config;
		public TaltaLorAnimatorDispatcher AnimatorDispatcher => _animatorDispatcher;
		public bool HasConfig => _config;

		/// <summary>
		/// Runs initialization again, but once a controller exists the early return below keeps it,
		/// so a later config's base controller and clips are not applied.
		/// </summary>
		public void SetConfig(YuAnAnimationOverrideConfig config)
		{
			_config = config;
			InitByConfig();
		}
		private void Awake() => InitByConfig();

		private void InitByConfig()
		{
			if (!_animatorDispatcher)
				_animatorDispatcher = GetComponent<TaltaLorAnimatorDispatcher>();

			if (_config)
				CreateOverrideController(_config.BaseAnimatorController);
		}

		private void CreateOverrideController(RuntimeAnimatorController baseController)
		{
			if (!baseController)
			{
				Debug.LogError($"{nameof(YuAnAnimationOverride)} requires a {nameof(RuntimeAnimatorController)}.", this);
				return;
			}

			// Only the first successful build proceeds past this point.
			if (_overrideController)
				return;

			_overrideController = new AnimatorOverrideController(baseController);

			// With no Dispatcher, the controller is created but neither installed nor filled.
			if (!_animatorDispatcher.Dispatcher) return;

			_animatorDispatcher.Dispatcher.runtimeAnimatorController = _overrideController;
			ApplyAnimationSet(_config.AnimationSets);
		}

		private void ApplyAnimationSet(YuAnAnimationSetConfig animationSet)
		{
			if (animationSet == null) return;

			if (_overrideController == null)
			{
				Debug.LogError($"{nameof(YuAnAnimationOverride)} is not initialized.", this);
				return;
			}

			foreach (var keyValuePair in animationSet.Clips)
				SetAnimationClip(keyValuePair.Key, keyValuePair.Value);
		}

		/// <summary>
		/// The key is matched as the name of a clip in the base controller. The override controller
		/// must already exist, so a config with a base controller must have been applied first.
		/// </summary>
		public void SetAnimationClip(string key, AnimationClip clip)
		{
			_overrideController [key] = clip;
		}

		private void BaseTPose() => _animatorDispatcher.Dispatcher.CrossFade(YuAnLocomotionClips.Standing_TPose_Hash, 0, 0);
		private void BaseLocomotion() => _animatorDispatcher.Dispatcher.CrossFade(YuAnLocomotionClips.LocomotionStateHash, 0, 0);
	}
}
