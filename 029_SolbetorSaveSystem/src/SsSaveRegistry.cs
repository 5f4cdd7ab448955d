/*
 * Keeps live saveables indexed by their ID, so the save system can capture all of them and find
 * one by ID when restoring. Registering ignores a null saveable and throws
 * InvalidOperationException for a blank or already taken ID.
 */
using System;
using System.Collections.Generic;

namespace Solbetor.SaveSystem
{
    public sealed class SsSaveRegistry
    {
        private readonly Dictionary<string, ISsSaveable> _objects = new Dictionary<string, ISsSaveable>();

        public IEnumerable<ISsSaveable> Objects => _objects.Values;

        public void Register(ISsSaveable saveable)
        {
            if (saveable == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(saveable.Id))
            {
                throw new InvalidOperationException(
                    $"Saveable '{saveable.GetType().Name}' has empty ID.");
            }

            if (_objects.ContainsKey(saveable.Id))
            {
                throw new InvalidOperationException($"Duplicate save ID: '{saveable.Id}'.");
            }

            _objects.Add(saveable.Id, saveable);
        }

        public void Unregister(ISsSaveable saveable)
        {
            if (saveable == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(saveable.Id))
            {
                return;
            }

            // Removes whatever entry holds this ID, whether or not it is this same instance.
            _objects.Remove(saveable.Id);
        }

        public bool TryGet(string id, out ISsSaveable saveable)
        {
            // A null id makes the dictionary throw ArgumentNullException.
            return _objects.TryGetValue(id, out saveable);
        }

        public void Clear()
        {
            _objects.Clear();
        }
    }
}
