/*
 * Acts as the entity's stun element. It holds a stunned flag, and Install adds a clause to its AND
 * condition that fails while the entity is stunned, so the condition can pass only when not
 * stunned.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class StunInstaller : Core.SceneGameEntityInstaller, IStun, ICondition
    {
        private bool _isStunned = false;
        public bool IsStunned => _isStunned;
        public IExpression<bool> Condition { get; private set; } = new AndExpression();

        private bool ConditionMet() => !_isStunned;

        public override void Install(Core.IGameEntity entity)
        {
            Condition.Add(ConditionMet);
            
            entity.AddStun(this);
        }
        
        public void SetStun(bool value)
        {
            _isStunned = value;
        }
    }
}
