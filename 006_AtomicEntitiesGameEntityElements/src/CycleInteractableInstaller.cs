/*
 * Forwards each interaction to one target, picked by advancing the serialized index with
 * ExtIncreaseCycle against the array length. A target without an interactable receives nothing.
 */
using AtomicEntities.GameEntity.Core;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class CycleInteractableInstaller : OnInteractedBaseInstaller
	{
		[UnityEngine.SerializeField] private SceneGameEntity[] _targets;
		[UnityEngine.SerializeField] private int _index;

		protected override void OnInteracted(IGameEntity interactor)
		{
			_index.ExtIncreaseCycle(_targets.Length);
			var target = _targets[_index];

			if (target.HasInteractable())
			{
				target.GetInteractable().Interact(interactor);
			}
		}
	}
}
