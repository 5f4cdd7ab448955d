/*
 * Mutable fact table that sensors fill and the planner reads, backed by a dictionary so each key
 * holds one value.
 */
using System.Collections;
using System.Collections.Generic;

namespace Modules.GOAP
{
    public sealed class WorldState : IReadOnlyState
    {
        private readonly Dictionary<string, bool> _pairs;

        public WorldState()
        {
            _pairs = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Duplicate keys in the array make the dictionary constructor throw.
        /// </summary>
        public WorldState(params KeyValuePair<string, bool>[] values)
        {
            _pairs = new Dictionary<string, bool>(values);
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; setting a key adds it or replaces its
        /// value.
        /// </summary>
        public bool this[in string key]
        {
            get => _pairs[key];
            set => _pairs[key] = value;
        }

        /// <summary>
        /// Throws when the key is already present, unlike the indexer setter.
        /// </summary>
        public void Add(in string key, in bool value)
        {
            _pairs.Add(key, value);
        }

        public bool TryGetValue(in string key, out bool value)
        {
            return _pairs.TryGetValue(key, out value);
        }

        public bool Remove(string key)
        {
            return _pairs.Remove(key);
        }

        public void Clear()
        {
            _pairs.Clear();
        }

        /// <summary>
        /// False both when the key is missing and when its value differs.
        /// </summary>
        public bool Overlaps(in KeyValuePair<string, bool> other)
        {
            var (key, value) = other;
            return _pairs.TryGetValue(key, out var found) && found == value;
        }

        /// <summary>
        /// True when every pair of the other state holds here with the same value; an empty state
        /// always holds.
        /// </summary>
        public bool Overlaps(LocalState other)
        {
            foreach (var pair in other)
            {
                if (!Overlaps(in pair))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when this state holds at least one of the other state's keys, whatever its value.
        /// </summary>
        public bool OverlapsKeys(LocalState other)
        {
            // An empty other state returns false, so AStarPlanner.BuildPlan rejects a goal that
            // has no keys or none known here.
            foreach (var pair in other)
            {
                if (_pairs.ContainsKey(pair.Key))
                {
                    return true;
                }
            }

            return false;
        }

        public IEnumerator<KeyValuePair<string, bool>> GetEnumerator()
        {
            return _pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
