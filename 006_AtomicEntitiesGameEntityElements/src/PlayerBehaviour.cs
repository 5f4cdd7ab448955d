/*
 * Keeps an entity's player-controllable flag and its permission to select in step with who
 * controls the entity. Init resolves the control, select and flag elements, subscribes to the
 * control's acquired and released events, and seeds the flag from the current controller. Only
 * changes from the Player source are handled, and each one adds or removes an always-true clause
 * in the select condition. Dispose unsubscribes, so Init must run first.
 */
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class PlayerBehaviour : IGameEntityInit, IGameEntityDispose
    {
        IControl _control;

        private Atomic.Elements.IReactiveVariable<bool> _controllable;
        
        ISelect _select;

        private bool SelectableConditionDisallow() => false;
        /// <summary>
        /// Select's condition is an OR, so while this always-true clause is present, selection is
        /// allowed. Remove finds the clause because delegates made from the same instance method
        /// compare equal.
        /// </summary>
        private bool SelectConditionAllow() => true;

        public void Init(IGameEntity entity)
        {
            _control = entity.GetControl();
            _select = entity.GetSelect();
            _controllable = entity.GetPlayerControllable();
            
            _control.OnAcquiredControl += OnAcquiredControl;
            _control.OnReleasedControl += OnReleasedControl;
            
            _controllable.Value = _control.IsControlledBy(ControlSource.Player);
            if (_controllable.Value)
                _select.Condition.Add(SelectConditionAllow);
        }

        public void Dispose(IGameEntity entity)
        {
            _control.OnAcquiredControl -= OnAcquiredControl;
            _control.OnReleasedControl -= OnReleasedControl;
        }
        
        private void OnAcquiredControl(ControlSource source)
        {
            if (source != ControlSource.Player)
                return;

            _select.Condition.Add(SelectConditionAllow);
            _controllable.Value = true;
        }
        
        private void OnReleasedControl(ControlSource source)
        {
            if (source != ControlSource.Player)
                return;
            
            _select.Condition.Remove(SelectConditionAllow);
            _controllable.Value = false;
        }
    }
}
