/*
 * Provides both directions of a mapping between navigation names and integer ids.
 */
using System.Collections.Generic;

namespace Solbetor.Core
{
    public interface ITaltaLorNavMeshProvider
    {
        Dictionary<string, int> GetNameToId();
        Dictionary<int, string> GetIdToName();
    }
}
