/*
 * Forwards each interaction to a single target chosen by ExtRandom over the array length. If that
 * target lacks an interactable, the interaction is dropped, not retried.
 */
using AtomicEntities.GameEntity.Core;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class RandomInteractableInstaller : OnInteractedBaseInstaller
	{
		[UnityEngine.SerializeField] private SceneGameEntity[] _targets;

		protected override void OnInteracted(IGameEntity interactor)
		{
			var target = _targets[_targets.Length.ExtRandom()];

			if (target.HasInteractable())
			{
				target.GetInteractable().Interact(interactor);
			}
		}
	}
}
