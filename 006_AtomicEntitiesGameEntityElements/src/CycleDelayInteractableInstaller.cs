/*
 * On interaction, waits a random delay between the min and max settings, then forwards the
 * interaction to the next target in a cycle. When that target has an interactable, it also plays
 * an audio event at this object's position. Only one delayed forward runs at a time, and
 * interactions arriving during the wait are dropped.
 */
using System;
using AtomicEntities.GameEntity.Core;
using AudioEngine.Composite;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class CycleDelayInteractableInstaller : OnInteractedBaseInstaller
	{
		[SerializeField] private SceneGameEntity[] _targets;
		[SerializeField] private int _cycleIndex;
		[SerializeField] private float _minDelay = 0.2f;
		[SerializeField] private float _maxDelay = 0.6f;
		[SerializeField] private AudioEventComposite _executeAfterInteract;

		/// <summary>
		/// Cleared in finally, so a cancellation on destroy or an exception cannot leave the guard
		/// stuck and block later interactions.
		/// </summary>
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

				_cycleIndex.ExtIncreaseCycle(_targets.Length);
				var target = _targets[_cycleIndex];

				if (target.HasInteractable())
				{
					target.GetInteractable().Interact(interactor);
					_executeAfterInteract.Play(transform.position);
				}
			}
			finally
			{
				_isWaiting = false;
			}
		}
	}
}
