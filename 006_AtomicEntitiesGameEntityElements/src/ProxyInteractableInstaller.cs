/*
 * Relays each interaction, with the original interactor, to every proxy target in array order,
 * skipping targets without an interactable.
 */
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class ProxyInteractableInstaller : OnInteractedBaseInstaller
	{
		[UnityEngine.SerializeField] private SceneGameEntity[] _proxyTargets;

		protected override void OnInteracted(IGameEntity interactor)
		{
			foreach (var target in _proxyTargets)
			{
				if (target.HasInteractable())
				{
					target.GetInteractable().Interact(interactor);
				}
			}
		}
	}
}
