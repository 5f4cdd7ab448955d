/*
 * Read access to key/boolean facts, shared by the fixed local states and the mutable world state.
 */
using System.Collections.Generic;

namespace Modules.GOAP
{
    public interface IReadOnlyState : IEnumerable<KeyValuePair<string, bool>>
    {
        bool this[in string key] { get; }
        bool TryGetValue(in string key, out bool value);
    }
}
