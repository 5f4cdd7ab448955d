/*
 * Periodically overlaps the zone's capsule with the physics world. It calls Interact, with the
 * entity as interactor, on each overlapping collider that has an IInteractable. Tick runs a check
 * at most once per checkInterval seconds, and only while Condition holds. Gizmos draw the same
 * capsule.
 */
using System;
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
	[Serializable]
	public sealed class InteractZone : IInteractZone, ICondition, IGameEntityInit, IGameEntityTick, IGameEntityGizmos
	{
		public IExpression<bool> Condition { get; private set; } = new AndExpression(4);

		[SerializeField] private CapsuleCollider _capsuleCollider;

		/// <summary>
		/// Fixed buffer of 8 results; any overlaps beyond that in one check are not seen.
		/// </summary>
		private readonly Collider[] _colliders = new Collider[8];

		public LayerMask layerMask = ~0;
		public QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Collide;
		public float checkInterval = 0.25f;

		private float _nextCheckTime;

		private bool ConditionMet() => true;

		public void Init(IGameEntity entity)
		{
			Condition.Add(ConditionMet);
		}

		public void Tick(IGameEntity entity, float deltaTime)
		{
			if (_capsuleCollider == null) return;
			if (Time.time < _nextCheckTime) return;

			// With checkInterval 0.25 and a check at time 10.0, the next check comes no earlier
			// than 10.25, whatever the frame rate.
			_nextCheckTime = Time.time + checkInterval;

			CheckInteractibles(entity);
		}

		private void CheckInteractibles(IGameEntity entity)
		{
			if (!Condition.Invoke())
			{
				return;
			}

			_capsuleCollider.ExtGetPointsAndRadius(out var p0, out var p1, out var radius);

			var count = Physics.OverlapCapsuleNonAlloc(p0, p1, radius, _colliders,
				layerMask, triggerInteraction);

			for (var i = 0; i < count; i++)
			{
				var collider = _colliders[i];

				// Skips the zone's own collider, which the overlap can return when it is on a
				// matching layer.
				if (collider == _capsuleCollider) continue;
				if (!collider.TryGetComponent<IInteractable>(out var interactable)) continue;

				if (interactable != null)
				{
					interactable.Interact(entity);
				}
			}
		}

		public void DrawGizmos(IGameEntity entity)
		{
			if (_capsuleCollider == null) return;

			_capsuleCollider.ExtGetPointsAndRadius(out var p0, out var p1, out var radius);

			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(p0, radius);
			Gizmos.DrawWireSphere(p1, radius);
			Gizmos.DrawLine(p0, p1);
		}
	}
}
