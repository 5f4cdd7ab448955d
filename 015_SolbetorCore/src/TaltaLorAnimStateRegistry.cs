using System.Collections.Generic;

namespace Solbetor.Core
{
    /// <summary>
    /// Process-wide map from state short name hash to the name given to TaltaLorAnimState.
    /// </summary>
    public static class TaltaLorAnimStateRegistry
    {
        private static readonly Dictionary<int, string> _names = new();

        public static void Register(int hash, string name)
        {
            _names[hash] = name;
        }

        /// <summary>
        /// Unknown hashes are returned as their number, so logs stay readable.
        /// </summary>
        public static string GetName(int shortNameHash)
        {
            return _names.TryGetValue(shortNameHash, out var name) ? name : shortNameHash.ToString();
        }
    }
}
