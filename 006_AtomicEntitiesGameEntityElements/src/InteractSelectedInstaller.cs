/*
 * Registers one InteractSelected instance in three ways: as a candidate with the entity's player
 * intent resolver, as the entity's interact-selected component, and as a behaviour.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class InteractSelectedInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private InteractSelected _interactSelected;

		public override void Install(IGameEntity entity)
		{
			entity.GetPlayerIntentResolver().Add(_interactSelected);
			entity.AddInteractSelected(_interactSelected);
			entity.AddBehaviour(_interactSelected);
		}
	}
}
