/*
 * Forwards interactions to OnInteracted listeners. With a positive cooldown, calls arriving before
 * it has elapsed since the last accepted one are dropped.
 */
using System;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	[Serializable]
	public sealed class Interactable : IInteractable
	{
		[SerializeField] private float _cooldown;

		public event Action<IGameEntity> OnInteracted;

		private float _nextInteractTime;

		public void Interact(IGameEntity interactor)
		{
			if (_cooldown > 0)
			{
				if (Time.time < _nextInteractTime)
				{
					return;
				}

				_nextInteractTime = Time.time + _cooldown;
			}

			OnInteracted?.Invoke(interactor);
		}
	}
}
