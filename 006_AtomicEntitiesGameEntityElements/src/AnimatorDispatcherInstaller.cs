/*
 * Adds the serialized animator dispatcher to the entity at install time; no other wiring or
 * subscription happens here.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class AnimatorDispatcherInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private TaltaLorAnimatorDispatcher _animatorDispatcher;

		public override void Install(IGameEntity entity)
		{
			entity.AddAnimatorDispatcher(_animatorDispatcher);
		}
	}
}
