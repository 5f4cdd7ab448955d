/*
 * Wraps a delegate as a sensor: each WriteState call hands the agent's world state to it to fill
 * with facts.
 */
using System;

namespace Modules.GOAP
{
    public sealed class BaseSensor : ISensor
    {
        private readonly Action<WorldState> _writeState;

        public BaseSensor(in Action<WorldState> writeState)
        {
            _writeState = writeState;
        }

        public void WriteState(WorldState worldState)
        {
            _writeState.Invoke(worldState);
        }
    }
}
