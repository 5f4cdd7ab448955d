/*
 * Reacts to an interaction on the entity by firing the inspector's Unity event.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class ClickInteractableInstaller : OnInteractedBaseInstaller
	{
		private const string DefaultsGroup = "Defaults";
		private const string UnityEventsGroup = "Unity Events";

		[SerializeField] private Clickable[] _clickables;

		[Space(15)]
		[SerializeField] private UnityEngine.Events.UnityEvent _onClicked;

		protected override void OnInteracted(IGameEntity interactor)
		{
			_onClicked?.Invoke();

			// Clickables run after the Unity event, one by one in array order; an empty array
			// clicks nothing.
			foreach (var clickable in _clickables)
			{
				clickable.Click();
			}
		}
	}
}
