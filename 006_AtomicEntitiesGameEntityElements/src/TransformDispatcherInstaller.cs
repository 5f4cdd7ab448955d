/*
 * Adds the serialized transform dispatcher to the entity at install time; no other wiring happens
 * here.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class TransformDispatcherInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private TaltaLorTransformDispatcher _transformDispatcher;

		public override void Install(IGameEntity entity)
		{
			entity.AddTransformDispatcher(_transformDispatcher);
		}
	}
}
