/*
 * Resolves a collider to its game entity from an IGameEntity component. Failing that, it uses the
 * Entity of an IGameEntityView component, and returns false when neither is present.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public static class GameEntityUseCase
	{
		public static bool TryGameEntity(this Collider collider, out IGameEntity gameEntity)
		{
			var result = collider.TryGetComponent<IGameEntity>(out gameEntity);

			if (!result && collider.TryGetComponent(out IGameEntityView gameEntityView))
			{
				gameEntity = gameEntityView.Entity;
				return true;
			}

			return result;
		}
	}
}
