/*
 * Keeps one selector per registered root value and tracks which root is active, so input can cycle
 * roots or cycle the active root's entry. Roots cycle in registration order held in _states, while
 * _selectors maps each root to its selector. Root switches raise OnStateChanged directly, and
 * entry changes raise it through a handler attached in Register. RootEnabled and EntryEnabled gate
 * only the cycling methods; Set and SetCurrentStateDirty ignore them.
 */
using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    public sealed class TaltaLorMultipleStateSelector<TRootEnum> : ITaltaLorMultipleStateSelector
        where TRootEnum : Enum
    {
        public event Action<StateEntry<TRootEnum>> OnStateChanged;

        private readonly Dictionary<TRootEnum, IStateSelector> _selectors = new Dictionary<TRootEnum, IStateSelector>();
        /// <summary>
        /// Insertion order here defines the root cycle order; the dictionary alone gives none.
        /// </summary>
        private readonly List<TRootEnum> _states = new List<TRootEnum>();

        public TRootEnum CurrentState { get; private set; }

        public bool RootEnabled { get; set; } = true;

        public bool EntryEnabled { get; set; } = true;

        /// <summary>
        /// Throws KeyNotFoundException when CurrentState has no registered selector, for example
        /// before any Register call.
        /// </summary>
        public Enum CurrentEntry => _selectors[CurrentState].Current;

        /// <summary>
        /// Switches the root without raising OnStateChanged and without checking that the root is
        /// registered.
        /// </summary>
        public void SetCurrentStateDirty(TRootEnum rootEnum)
        {
            CurrentState = rootEnum;
        }

        public void Register<TEnum>(
            TRootEnum rootState,
            TEnum initialState = default)
            where TEnum : Enum
        {
            if (_selectors.ContainsKey(rootState))
                throw new InvalidOperationException($"Root state '{rootState}' is already registered.");

            var selector = new StateSelector<TEnum>(initialState);
            // Every selector keeps its own value, but its changes are forwarded only while its
            // root is active; entries of inactive roots change silently.
            selector.OnChanged += (entry) =>
            {
                if (EqualityComparer<TRootEnum>.Default.Equals(CurrentState, rootState) == false)
                    return;

                InvokeStateChanged(rootState, entry);
            };

            _selectors.Add(rootState, selector);
            _states.Add(rootState);

            // The first registered root becomes active automatically, so CurrentEntry works right
            // after one Register call.
            if (_states.Count == 1)
                CurrentState = rootState;
        }

        public void RootStateNext()
        {
            if (RootEnabled == false)
                return;

            if (_states.Count == 0)
                return;

            // Wraps around: with roots A, B, C and C active, index 2 becomes 3 and wraps to 0,
            // giving A. An unregistered CurrentState yields -1, which steps to 0.
            int index = _states.IndexOf(CurrentState);
            index++;
            if (index >= _states.Count)
                index = 0;

            SetActiveState(_states[index]);
        }

        public void RootStatePrev()
        {
            if (RootEnabled == false)
                return;

            if (_states.Count == 0)
                return;

            // From an unregistered CurrentState, -1 steps to -2 and wraps to the last root.
            int index = _states.IndexOf(CurrentState);
            index--;
            if (index < 0)
                index = _states.Count - 1;

            SetActiveState(_states[index]);
        }

        public void EntryUp()
        {
            if (EntryEnabled == false)
                return;

            // The entry moves through the selector's Next, which routes its change event back
            // through the Register handler.
            if (_selectors.TryGetValue(CurrentState, out var selector) == false)
                return;

            selector.Next();
        }

        public void EntryDown()
        {
            if (EntryEnabled == false)
                return;

            if (_selectors.TryGetValue(CurrentState, out var selector) == false)
                return;

            selector.Prev();
        }

        public void Set<TEnum>(
            TRootEnum rootState,
            TEnum state)
            where TEnum : Enum
        {
            // The lookup runs first, so a type mismatch or unknown root throws before CurrentState
            // is touched.
            var selector = GetSelector<TEnum>(rootState);
            CurrentState = rootState;
            // CurrentState is already updated, so the Register handler forwards this change even
            // when the root was inactive before.
            selector.ForceSet(state);
        }

        private StateSelector<TEnum> GetSelector<TEnum>(TRootEnum rootState)
            where TEnum : Enum
        {
            if (_selectors.TryGetValue(rootState, out var selector) == false)
                throw new InvalidOperationException($"Root state '{rootState}' is not registered.");

            // A root registered with one enum type cannot be set with another, even if the values
            // would convert.
            if (selector is not StateSelector<TEnum> typedSelector)
            {
                throw new InvalidOperationException(
                    $"Root state '{rootState}' is registered with another enum type.");
            }

            return typedSelector;
        }

        private void SetActiveState(TRootEnum rootState)
        {
            if (_selectors.TryGetValue(rootState, out var selector) == false)
                return;

            CurrentState = rootState;
            // Fires even when the root did not change, as when a single registered root wraps onto
            // itself.
            InvokeStateChanged(rootState, selector.Current);
        }

        private void InvokeStateChanged(TRootEnum rootState, Enum entryState)
        {
            OnStateChanged?.Invoke(new StateEntry<TRootEnum>(rootState, entryState));
        }

        public StateEntry<TRootEnum> GetCurrentStateEntry()
        {
            return new StateEntry<TRootEnum>(CurrentState, CurrentEntry);
        }

        /// <summary>
        /// Exposes the live selectors; changing them directly still raises OnStateChanged for the
        /// active root.
        /// </summary>
        public IReadOnlyDictionary<TRootEnum, IStateSelector> Selectors => _selectors;
    }
}
