/*
 * Adds the zone to the entity both as its interact-zone component and as a behaviour of the
 * entity.
 */
using AtomicEntities.GameEntity.Core;
using Atomic.Entities;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class InteractZoneInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private InteractZone _interactZone;

		public override void Install(IGameEntity entity)
		{
			entity.AddInteractZone(_interactZone);
			entity.AddBehaviour(_interactZone);
		}
	}
}
