// Replacement for Atomic.Entities: pools copies of scene entity prefabs, one stock per prefab.
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Entities
{
    public class PrefabEntityPool<E, T> where E : IEntity where T : MonoEntity, E
    {
        private readonly Dictionary<T, Stack<T>> _free = new();
        private readonly Dictionary<T, T> _prefabOf = new();

        public E Rent(T prefab)
        {
            var entity = _free.TryGetValue(prefab, out var free) && free.Count > 0 ? free.Pop() : Object.Instantiate(prefab);
            _prefabOf[entity] = prefab;
            entity.gameObject.SetActive(true);
            return entity;
        }

        public void Return(E entity)
        {
            var mono = (T)entity;
            if (!_prefabOf.Remove(mono, out var prefab))
                return;
            mono.gameObject.SetActive(false);
            if (!_free.TryGetValue(prefab, out var free))
                _free[prefab] = free = new Stack<T>();
            free.Push(mono);
        }
    }
}
