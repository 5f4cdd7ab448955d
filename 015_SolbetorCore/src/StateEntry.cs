/*
 * Immutable pair that carries an active root state together with the entry state currently
 * selected under it.
 */
using System;

namespace Solbetor.Core
{
    public readonly struct StateEntry<TRootEnum>
        where TRootEnum : Enum
    {
        public TRootEnum RootState { get; }

        public Enum EntryState { get; }

        public StateEntry(TRootEnum rootState, Enum entryState)
        {
            RootState = rootState;
            EntryState = entryState;
        }
    }
}
