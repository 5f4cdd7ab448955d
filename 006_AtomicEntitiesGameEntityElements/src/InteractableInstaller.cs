/*
 * Adds the inspector-configured Interactable to the entity, so GetInteractable can reach it.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class InteractableInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private Interactable _interactable;

		public override void Install(IGameEntity entity)
		{
			entity.AddInteractable(_interactable);
		}
	}
}
