/*
 * Fixed list of key/boolean pairs used for goals, action conditions and effects. Lookups scan the
 * pairs in order and stop at the first key match, so with a repeated key only its first value is
 * seen. Overlaps treats the other state as a set of required pairs, all of which must appear here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Modules.GOAP
{
    public sealed class LocalState : IReadOnlyState
    {
        /// <summary>
        /// Walks the array captured at creation, starting from index -1. After the last pair,
        /// Current resets to the default pair and MoveNext keeps returning false.
        /// </summary>
        private struct Enumerator : IEnumerator<KeyValuePair<string, bool>>
        {
            private readonly KeyValuePair<string, bool>[] _pairs;

            private KeyValuePair<string, bool> _current;
            private int _index;

            public KeyValuePair<string, bool> Current => _current;

            object IEnumerator.Current => Current;

            public Enumerator(LocalState state)
            {
                _pairs = state._pairs;
                _current = default;
                _index = -1;
            }

            public bool MoveNext()
            {
                _index++;
                if (_index < _pairs.Length)
                {
                    _current = _pairs[_index];
                    return true;
                }

                _current = default;
                return false;
            }

            public void Reset()
            {
                _current = default;
                _index = -1;
            }

            public void Dispose()
            {
                // We don't have anything to dispose for this simple enumerator
            }
        }

        /// <summary>
        /// Shared zero-pair state. WorldState.Overlaps counts it as satisfied, so an action with
        /// these conditions can run from any world in AStarPlanner.
        /// </summary>
        public static readonly LocalState Empty = new LocalState(System.Array.Empty<KeyValuePair<string, bool>>());
        private readonly KeyValuePair<string, bool>[] _pairs;

        public int Count => _pairs.Length;

        /// <summary>
        /// Copies the sequence into a new array, unlike the params constructor, which keeps the
        /// array it is given.
        /// </summary>
        public LocalState(IEnumerable<KeyValuePair<string, bool>> pairs)
        {
            _pairs = pairs.ToArray();
        }

        public LocalState(string key, bool value)
        {
            _pairs = new[] { new KeyValuePair<string, bool>(key, value) };
        }

        public LocalState(params KeyValuePair<string, bool>[] pairs)
        {
            _pairs = pairs;
        }

        /// <summary>
        /// Throws KeyNotFoundException when no pair has the key; TryGetValue is the non-throwing
        /// form.
        /// </summary>
        public bool this[in string key]
        {
            get
            {
                for (int i = 0, len = _pairs.Length; i < len; i++)
                {
                    var (pairKey, value) = _pairs[i];
                    if (pairKey == key)
                    {
                        return value;
                    }
                }

                throw new KeyNotFoundException(nameof(key));
            }
        }

        /// <summary>
        /// Wraps a single pair through the params constructor, giving a one-pair state.
        /// </summary>
        public static implicit operator LocalState(KeyValuePair<string, bool> pair)
        {
            return new LocalState(pair);
        }

        public KeyValuePair<string, bool> this[in int index] => _pairs[index];

        public bool Overlaps(LocalState other)
        {
            return Overlaps(in other._pairs);
        }

        /// <summary>
        /// Returns false at once when the other array has more pairs than this one. Otherwise each
        /// of its pairs must be found here with the same value: with this {A:true, B:false}, other
        /// {A:true} gives true and {A:false} gives false.
        /// </summary>
        public bool Overlaps(in KeyValuePair<string, bool>[] other)
        {
            var length = other.Length;
            if (_pairs.Length < length)
            {
                return false;
            }

            for (var i = 0; i < length; i++)
            {
                if (!Overlaps(in other[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public bool Overlaps(in KeyValuePair<string, bool> other)
        {
            return Overlaps(other.Key, other.Value);
        }

        public bool Overlaps(in string key, bool value)
        {
            for (int i = 0, len = _pairs.Length; i < len; i++)
            {
                var (pairKey, pairValue) = _pairs[i];
                if (pairKey == key && pairValue == value)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gives the first matching pair's value; a missing key returns false with value set to
        /// false.
        /// </summary>
        public bool TryGetValue(in string key, out bool value)
        {
            for (int i = 0, len = _pairs.Length; i < len; i++)
            {
                var (pairKey, pairValue) = _pairs[i];
                if (pairKey == key)
                {
                    value = pairValue;
                    return true;
                }
            }

            value = default;
            return false;
        }

        public override string ToString()
        {
            return $"Pairs: {string.Join(";", _pairs)}";
        }

        public IEnumerator<KeyValuePair<string, bool>> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
