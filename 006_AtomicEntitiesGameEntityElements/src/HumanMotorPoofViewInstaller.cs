/*
 * Drives particle effects from the entity's human motor: the running effect follows ground
 * movement and the landing effect fires on each landing. Handlers attach on enable and detach on
 * disable. Entities without a motor are ignored.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class HumanMotorPoofViewInstaller : SceneGameEntityInstaller
	{
		[SerializeField] private ParticleSystem _running;
		[SerializeField] private ParticleSystem _landed;

		public override void Install(IGameEntity entity)
		{
			entity.WhenEnable(() =>
			{
				if (!entity.HasHumanMotor())
				{
					return;
				}

				entity.GetHumanMotor().OnLanded += OnLanded;
				entity.GetHumanMotor().OnGroundMoving += OnGroundMoving;
				// Forces the running effect off on enable until the motor reports movement.
				OnGroundMoving(false);
			});

			entity.WhenDisable(() =>
			{
				if (!entity.HasHumanMotor())
				{
					return;
				}

				entity.GetHumanMotor().OnLanded -= OnLanded;
				entity.GetHumanMotor().OnGroundMoving -= OnGroundMoving;
			});
		}

		private void OnGroundMoving(bool moving)
		{
			if (!_running)
			{
				return;
			}

			if (moving)
			{
				_running.Play();
			}
			else
			{
				_running.Stop();
			}
		}

		private void OnLanded()
		{
			if (!_landed)
			{
				return;
			}

			// Stopping first restarts the burst even if the previous one is still playing.
			_landed.Stop();
			_landed.Play();
		}
	}
}
