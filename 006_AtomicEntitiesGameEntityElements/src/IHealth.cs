/*
 * Health contract with integer current and max values, damage and restore operations, direct
 * setting and a god-mode flag, plus events for health changes, OnAlive, death and damage taken;
 * ICondition adds a boolean condition.
 */
using System;
using Atomic.Elements;

namespace AtomicEntities.GameEntity.Elements
{
    public interface IHealth : ICondition
    {
        event Action<int,int> OnHealthChanged;
        event Action OnAlive;
        event Action OnDeath;
        event Action OnDamageTaken;

        bool IsAlive { get; }
        bool IsDead { get; }
        bool IsNotFull { get; }
        bool IsFull { get; }
        float Progress { get; }

        void Restore(int heal);
        void TakeDamage(int damage);

        int Current { get; }
        int Max { get; }

        void SetHealth(int current);
        bool IsGodMode { get; set; }
    }
}
