/*
 * Turns an interact press into an interaction with the entity currently selected. CanActionHandle
 * requires InteractDown and a true Condition. ActionExecute then calls Interact on the selection,
 * passing this entity as the interactor.
 */
using System;
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;
using Atomic.Entities;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	[Serializable]
	public sealed class InteractSelected : IInteractSelected, IPlayerIntentCandidate, IGameEntityInit
	{
		public IExpression<bool> Condition { get; private set; } = new AndExpression(4);

		private ISelect _select;
		private IGameEntity _entity;

		private bool ConditionMet()
		{
			return _select.HasSelected && _select.Selected.HasInteractable();
		}

		/// <summary>
		/// Needs to run before any intent is checked, because it caches the select component and
		/// adds the selection check to Condition.
		/// </summary>
		public void Init(IGameEntity entity)
		{
			_entity = entity;
			_select = entity.GetSelect();

			Condition.Add(ConditionMet);
		}

		public int ActionPriority => 0;

		public bool CanActionHandle(in PlayerIntent intent)
		{
			if (!intent.Input.InteractDown)
			{
				return false;
			}

			return Condition.Invoke();
		}

		public void ActionExecute(in PlayerIntent intent)
		{
			_select.Selected.GetInteractable().Interact(_entity);
		}

		bool IPlayerIntentCandidate.CanActionHandle(in PlayerIntent intent)
		{
			return CanActionHandle(in intent);
		}

		void IPlayerIntentCandidate.ActionExecute(in PlayerIntent intent)
		{
			ActionExecute(in intent);
		}
	}
}
