/*
 * Serves as the entity's aim component. Install registers this object on the entity, and
 * ApplyIntent copies an incoming intent's flag, point and direction into read-only properties.
 */
using System;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class AimInstaller : SceneGameEntityInstaller, IAim
	{
		[field: SerializeField] public LayerMask LayerMask { get; private set; }

		public event Action OnAimChanged;

		public bool IsAiming { get; private set; }
		public Vector3 TargetPoint { get; private set; }
		public Vector3 TargetDirection { get; private set; }

		public override void Install(IGameEntity entity)
		{
			entity.AddAim(this);
		}

		public void ApplyIntent(AimIntent aimIntent)
		{
			IsAiming = aimIntent.IsAiming;
			TargetPoint = aimIntent.TargetPoint;
			TargetDirection = aimIntent.TargetDirection;
			// Raised only after all three values are set, so handlers read a consistent aim.
			OnAimChanged?.Invoke();
		}
	}
}
