using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// A Dictionary that Unity can serialize: the entries are kept as two parallel lists of keys
    /// and values, written before serialization and read back after it.
    /// </summary>
    [Serializable]
    public class TaltaLorSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        public void OnBeforeSerialize()
        {
            _keys.Clear();
            _values.Clear();

            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                _keys.Add(pair.Key);
                _values.Add(pair.Value);
            }
        }

        /// <summary>
        /// Pairs are read up to the shorter list. A null key or a repeated key is skipped; the
        /// first of the repeated keys wins.
        /// </summary>
        public void OnAfterDeserialize()
        {
            Clear();

            int count = Math.Min(_keys.Count, _values.Count);
            for (int i = 0; i < count; i++)
            {
                if (_keys[i] == null)
                    continue;

                TryAdd(_keys[i], _values[i]);
            }
        }
    }
}
