/*
 * Exposes the animator behaviour's human motor on the entity and ties the behaviour's init,
 * enable, disable and dispose steps to the entity's lifecycle.
 */
using AtomicEntities.GameEntity.Core;
using Atomic.Entities;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class HumanMotorInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private YuKiHumanAnimatorBehaviour _humanAnimatorBehaviour;

		public override void Install(IGameEntity entity)
		{
			entity.AddHumanMotor(_humanAnimatorBehaviour.HumanMotorBehaviour);

			_humanAnimatorBehaviour.Install();
			entity.WhenInit(_humanAnimatorBehaviour.Init);
			entity.WhenEnable(_humanAnimatorBehaviour.Enable);
			entity.WhenDisable(_humanAnimatorBehaviour.Disable);
			entity.WhenDispose(_humanAnimatorBehaviour.Dispose);

			// Checked at init rather than during install, so a stun component added by a later
			// installer is still found. Its condition is then added to the motor's condition.
			entity.WhenInit(() =>
			{
				if (entity.HasStun())
				{
					_humanAnimatorBehaviour.HumanMotorBehaviour.Condition.Add(entity.GetStun().Condition);
				}
			});
		}
	}
}
