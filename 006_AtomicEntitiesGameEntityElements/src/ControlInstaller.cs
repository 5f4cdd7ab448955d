/*
 * Adds the inspector-configured Control instance to the entity.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class ControlInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private Control _control;

		public override void Install(IGameEntity entity)
		{
			entity.AddControl(_control);
		}
	}
}
