/*
 * Base for installers that react to interaction. The entity's interactable is fetched once in
 * Install, so it must already be added, and OnInteracted is subscribed only while the entity is
 * enabled.
 */
using AtomicEntities.GameEntity.Core;
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Elements
{
	public abstract class OnInteractedBaseInstaller : SceneGameEntityInstaller
	{
		private IInteractable _interactable;

		public override void Install(IGameEntity entity)
		{
			_interactable = entity.GetInteractable();

			entity.WhenEnable(() => _interactable.OnInteracted += OnInteracted);
			entity.WhenDisable(() => _interactable.OnInteracted -= OnInteracted);
		}

		protected abstract void OnInteracted(IGameEntity interactor);
	}
}
