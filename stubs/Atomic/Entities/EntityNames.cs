// Replacement for Atomic.Entities: one int id per value or tag name, the same everywhere in the process.
using System.Collections.Generic;

namespace Atomic.Entities
{
    public static class EntityNames
    {
        private static readonly Dictionary<string, int> Ids = new();

        public static int NameToId(string name)
        {
            lock (Ids)
            {
                if (!Ids.TryGetValue(name, out var id))
                    Ids.Add(name, id = Ids.Count + 1);
                return id;
            }
        }
    }
}
