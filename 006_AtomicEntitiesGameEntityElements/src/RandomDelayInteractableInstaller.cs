/*
 * On interaction, waits a random delay between the min and max settings, then forwards the
 * interaction to one randomly chosen target. When that target has an interactable, it also plays
 * an audio event here. Only one delay is pending at a time, and interactions during the wait are
 * ignored.
 */
using System;
using AtomicEntities.GameEntity.Core;
using AudioEngine.Composite;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class RandomDelayInteractableInstaller : OnInteractedBaseInstaller
	{
		[SerializeField] private SceneGameEntity[] _targets;
		[SerializeField] private float _minDelay = 0.2f;
		[SerializeField] private float _maxDelay = 0.6f;
		[SerializeField] private AudioEventComposite _executeAfterInteract;

		private bool _isWaiting;

		protected override void OnValidate()
		{
			base.OnValidate();

			_executeAfterInteract.ForceRebuild();
		}

		protected override void OnInteracted(IGameEntity interactor)
		{
			if (_isWaiting)
			{
				return;
			}

			_isWaiting = true;
			ExecuteDelayed(interactor).Forget();
		}

		private async UniTaskVoid ExecuteDelayed(IGameEntity interactor)
		{
			try
			{
				await UniTask.Delay(TimeSpan.FromSeconds(UnityEngine.Random.Range(_minDelay, _maxDelay)),
					cancellationToken: this.GetCancellationTokenOnDestroy());

				var target = _targets[_targets.Length.ExtRandom()];

				if (target.HasInteractable())
				{
					target.GetInteractable().Interact(interactor);
					_executeAfterInteract.Play(transform.position);
				}
			}
			finally
			{
				// Reset in finally, so a cancellation triggered by destroy also clears the guard.
				_isWaiting = false;
			}
		}
	}
}
