/*
 * Holds one current value of an enum type and raises OnChanged whenever that value is assigned.
 * Set, Next and Prev skip values equal to the current one, while ForceSet always assigns and
 * notifies. The explicit IStateSelector members let callers that only know Enum drive the same
 * instance.
 */
using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    public sealed class StateSelector<TEnum> : IStateSelector
        where TEnum : Enum
    {
        public event Action<Enum> OnChanged;

        public TEnum Current { get; private set; }

        Enum IStateSelector.Current => Current;

        public StateSelector(TEnum initialState = default)
        {
            Current = initialState;
        }

        public void Set(TEnum state)
        {
            // An unchanged value returns early, so no OnChanged event fires for it.
            if (EqualityComparer<TEnum>.Default.Equals(Current, state))
                return;

            ForceSet(state);
        }

        public void ForceSet(TEnum state)
        {
            Current = state;
            // Raises the event even when the state equals Current; callers use this to re-announce
            // a state.
            OnChanged?.Invoke(state);
        }

        public void Next()
        {
            // The neighbour comes from TaltaLorEnumCycle; it goes through Set, so an identical
            // result raises no event.
            Set(TaltaLorEnumCycle<TEnum>.Next(Current));
        }

        public void Prev()
        {
            Set(TaltaLorEnumCycle<TEnum>.Prev(Current));
        }

        void IStateSelector.Set(Enum state)
        {
            // Unboxing a value of a different enum type throws InvalidCastException here.
            Set((TEnum) state);
        }

        void IStateSelector.Next()
        {
            Next();
        }

        void IStateSelector.Prev()
        {
            Prev();
        }
    }
}
