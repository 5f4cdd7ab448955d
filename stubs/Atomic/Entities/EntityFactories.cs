// Replacement for Atomic.Entities: factory and catalog assets, pools of entities by key, and the play-mode check.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Entities
{
    /// <summary>Arguments handed to a factory.</summary>
    public readonly struct Args<T>
    {
        public readonly T value;

        public Args(T value)
        {
            this.value = value;
        }
    }

    /// <summary>An asset that creates entities with the capacities and settings set in the inspector.</summary>
    public abstract class EntityFactory<E, TArgs> : ScriptableObject where E : IEntity
    {
        [SerializeField] private int _tagCapacity;
        [SerializeField] private int _valueCapacity;
        [SerializeField] private int _behaviourCapacity;
        [SerializeField] private Entity.Settings _settings;

        public E Create(TArgs args) => Create(_tagCapacity, _valueCapacity, _behaviourCapacity, _settings, args);

        protected abstract E Create(int tagCapacity, int valueCapacity, int behaviourCapacity, Entity.Settings settings, TArgs args);

        /// <summary>Editor-only: Unity calls it when a value changes in the inspector.</summary>
        protected virtual void OnValidate()
        {
        }

        /// <summary>Editor-only: Unity calls it when the asset is created or reset.</summary>
        protected virtual void Reset()
        {
        }
    }

    public interface IEntityCatalog<in TKey, out E, in TArgs> where E : IEntity
    {
        E Create(TKey key, TArgs args);
    }

    /// <summary>An asset listing factories, found by the key each gives; an unknown key throws.</summary>
    public abstract class EntityCatalog<TKey, E, TFactory, TArgs> : ScriptableObject, IEntityCatalog<TKey, E, TArgs>
        where E : IEntity where TFactory : EntityFactory<E, TArgs>
    {
        [SerializeField] private TFactory[] _factories;

        public E Create(TKey key, TArgs args)
        {
            foreach (var factory in _factories)
                if (EqualityComparer<TKey>.Default.Equals(GetKey(factory), key))
                    return factory.Create(args);
            throw new KeyNotFoundException($"No factory for {key} in {name}");
        }

        protected abstract TKey GetKey(TFactory factory);
    }

    /// <summary>Pools entities by key: a rented key reuses a returned entity of that key before the catalog makes one.</summary>
    public class MultiEntityPool<TKey, E, TArgs> where E : IEntity
    {
        private readonly IEntityCatalog<TKey, E, TArgs> _catalog;
        private readonly TArgs _args;
        private readonly Dictionary<TKey, Stack<E>> _free = new();
        private readonly Dictionary<E, TKey> _keys = new();

        public MultiEntityPool(IEntityCatalog<TKey, E, TArgs> catalog, TArgs args)
        {
            _catalog = catalog;
            _args = args;
        }

        public E Rent(TKey key)
        {
            var entity = _free.TryGetValue(key, out var free) && free.Count > 0 ? free.Pop() : _catalog.Create(key, _args);
            _keys[entity] = key;
            return entity;
        }

        /// <summary>An entity this pool did not rent out is ignored.</summary>
        public void Return(E entity)
        {
            if (!_keys.Remove(entity, out var key))
                return;
            if (!_free.TryGetValue(key, out var free))
                _free[key] = free = new Stack<E>();
            free.Push(entity);
        }
    }

    public static class AtomicUtils
    {
        public static bool IsPlayMode() => Application.isPlaying;
    }
}
