/*
 * Holds integer health capped at Max and raises change, damage, death and revival events. Restore
 * and TakeDamage proceed only while Condition holds, and Condition is seeded with a god-mode
 * check. SetHealth and Setup bypass Condition.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	[Serializable]
	public sealed class Health : IHealth, ICondition
	{
		/// <param name="0">Previous health value</param>
		/// <param name="1">Current health value</param>
		public event Action<int, int> OnHealthChanged;

		public event Action OnDamageTaken;
		public event Action OnDeath;
		public event Action OnAlive;

		[field: SerializeField] public int Current { get; private set; } = 5;
		[field: SerializeField] public int Max { get; private set; } = 10;

		public bool IsDead => Current <= 0;
		public bool IsAlive => Current > 0;
		public bool IsNotFull => Current < Max;
		public bool IsFull => !IsNotFull;
		public float Progress => (float)Current / Max;
		public bool IsGodMode { get; set; }

		/// <summary>
		/// Any false condition blocks both Restore and TakeDamage, so god mode prevents healing as
		/// well as damage.
		/// </summary>
		public IExpression<bool> Condition { get; private set; } = new AndExpression(4);

		public Health()
		{
			Condition.Add(() => !IsGodMode);
		}

		public void Setup(int max, int current)
		{
			Max = max;
			// Current is capped at Max but not floored, and no events fire. For example, Setup(10,
			// 15) gives 10, while Setup(10, -3) keeps -3.
			Current = Math.Min(Max, current);
		}

		public void SetHealth(int current)
		{
			var previous = Current;
			Current = Math.Min(Max, current);

			// Events fire only on a real change. With Max 10 and Current 10, SetHealth(12) caps to
			// 10 and raises nothing.
			if (previous != Current)
			{
				OnHealthChanged?.Invoke(previous, Current);

				if (previous <= 0 && Current > 0)
				{
					OnAlive?.Invoke();
				}
			}
		}

		/// <summary>
		/// Adds health, clamped to max. Triggers OnHealthChanged event.
		/// </summary>
		public void Restore(int heal = 1)
		{
			if (!Condition.Invoke())
			{
				return;
			}

			if (heal <= 0)
			{
				return;
			}

			var previous = Current;
			Current = Math.Min(Max, Current + heal);

			// Unlike SetHealth, this fires even when nothing changed. With Current 10 and Max 10,
			// Restore(3) reports (10, 10).
			OnHealthChanged?.Invoke(previous, Current);

			if (previous <= 0 && Current > 0)
			{
				OnAlive?.Invoke();
			}
		}

		/// <summary>
		/// Subtracts health, clamped to 0. Triggers OnHealthChanged, then OnDeath if health reaches 0,
		/// otherwise OnDamageTaken.
		/// </summary>
		public void TakeDamage(int damage = 1)
		{
			if (!Condition.Invoke())
			{
				return;
			}

			// Ignoring damage while dead means OnDeath cannot fire twice without a revival in
			// between.
			if (damage <= 0 || IsDead)
			{
				return;
			}

			var previous = Current;
			Current = Math.Max(0, Current - damage);

			OnHealthChanged?.Invoke(previous, Current);

			// With Current 3, TakeDamage(5) floors to 0, reports (3, 0), and fires OnDeath instead
			// of OnDamageTaken.
			if (previous > 0 && Current <= 0)
			{
				OnDeath?.Invoke();
			}
			else
			{
				OnDamageTaken?.Invoke();
			}
		}
	}
}
