// Replacement for Atomic.Entities: a scene pool of copies of one entity prefab, kept inactive under a container.
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Entities
{
    public class MonoEntityPool<E, T> : MonoBehaviour, IEntityPool<E> where E : IEntity where T : MonoEntity, E
    {
        [SerializeField] private T _prefab;
        [SerializeField] private Transform _container;

        private readonly Stack<T> _free = new();

        public E Rent()
        {
            var entity = _free.Count > 0 ? _free.Pop() : Instantiate(_prefab, _container);
            entity.gameObject.SetActive(true);
            return entity;
        }

        public void Return(E entity)
        {
            var mono = (T)entity;
            mono.gameObject.SetActive(false);
            _free.Push(mono);
        }
    }
}
