/*
 * Stores a state per item, combining values through the injected operator. An entry whose state
 * becomes empty is deleted, so States lists only items with a non-empty state, and an unknown item
 * reads as default.
 */
using System.Collections.Generic;

namespace Atomic.Game
{
    public class InventorySelectionStateOperator<TItem, TState>
    {
        private readonly IInventorySelectionStateOperator<TState> _op;
        private readonly Dictionary<TItem, TState> _states = new();

        public InventorySelectionStateOperator(IInventorySelectionStateOperator<TState> op)
        {
            _op = op;
        }

        public void AddState(TItem item, TState state)
        {
            // A missing item starts from default(TState); with flags, none combined with A gives
            // A.
            _states.TryGetValue(item, out var current);
            _states[item] = _op.Add(current, state);
        }

        public void RemoveState(TItem item, TState state)
        {
            if (_states.TryGetValue(item, out var current) == false)
                return;

            var next = _op.Remove(current, state);

            // With the replace operator, any RemoveState on a stored item deletes it.
            if (_op.IsEmpty(next))
                _states.Remove(item);
            else
                _states[item] = next;
        }

        /// <summary>
        /// The direction is decided by the operator's Has. With flags, toggling A|B on state A
        /// removes both bits, because A overlaps A|B, and the entry is then deleted.
        /// </summary>
        public void ToggleState(TItem item, TState state)
        {
            if (HasState(item, state))
                RemoveState(item, state);
            else
                AddState(item, state);
        }

        public void Clear() => _states.Clear();

        public bool HasState(TItem item, TState state)
            => _states.TryGetValue(item, out var current) && _op.Has(current, state);

        public TState GetState(TItem item)
            => _states.TryGetValue(item, out var state) ? state : default;

        public IReadOnlyDictionary<TItem, TState> States => _states;
    }
}
