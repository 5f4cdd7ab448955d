/*
 * Adds the inspector-configured Health instance to the entity as its health component.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class HealthInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private Health _health;

		public override void Install(IGameEntity entity)
		{
			entity.AddHealth(_health);
		}
	}
}
