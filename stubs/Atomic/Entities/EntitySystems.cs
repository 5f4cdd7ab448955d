// Replacement for Atomic.Entities: context systems that update the entities of a collection every fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Atomic.Entities
{
    /// <summary>Settings a system is given in the inspector; the systems here read none.</summary>
    [Serializable]
    public class EntityUpdateSettings
    {
    }

    [Serializable]
    public class PriorityEntityUpdateSettings : EntityUpdateSettings
    {
    }

    /// <summary>Lower values update first.</summary>
    public enum EntityUpdatePriority
    {
        Highest,
        High,
        Normal,
        Low,
        Lowest
    }

    /// <summary>Takes its collection at Init; each fixed step updates its members in collection order.</summary>
    [Serializable]
    public abstract class FixedTickEntitySystem<C, E> : IEntityInit<C>, IEntityFixedTick<C> where C : IEntity where E : IEntity
    {
        private IReadOnlyEntityCollection<E> _entities;

        public void Init(C context)
        {
            ProvideUpdateSettings(context);
            _entities = ProvideEntityCollection(context);
        }

        public void FixedTick(C context, float deltaTime)
        {
            foreach (var entity in _entities.ToArray())
                Update(entity, deltaTime);
        }

        protected abstract EntityUpdateSettings ProvideUpdateSettings(C context);
        protected abstract IReadOnlyEntityCollection<E> ProvideEntityCollection(C context);
        protected abstract void Update(E entity, float deltaTime);
    }

    /// <summary>
    /// Updates its members by priority (stable among equals); the order is rebuilt when a member comes
    /// or goes, or when a priority trigger fires for one.
    /// </summary>
    [Serializable]
    public abstract class FixedTickPriorityEntitySystem<C, E> : IEntityInit<C>, IEntityFixedTick<C>, IEntityDispose<C>
        where C : IEntity where E : IEntity
    {
        private IReadOnlyEntityCollection<E> _entities;
        private IEntityTrigger<E>[] _triggers = Array.Empty<IEntityTrigger<E>>();
        private E[] _ordered = Array.Empty<E>();
        private bool _dirty = true;

        public void Init(C context)
        {
            ProvideUpdateSettings(context);
            _entities = ProvideEntityCollection(context);
            _triggers = ProvidePriorityTriggers(context).ToArray();
            foreach (var entity in _entities)
                Track(entity);
            _entities.OnAdded += Track;
            _entities.OnRemoved += Untrack;
            _dirty = true;
        }

        public void FixedTick(C context, float deltaTime)
        {
            if (_dirty)
            {
                _ordered = _entities.OrderBy(GetPriority).ToArray();
                _dirty = false;
            }

            foreach (var entity in _ordered)
                Update(entity, deltaTime);
        }

        public void Dispose(C context)
        {
            _entities.OnAdded -= Track;
            _entities.OnRemoved -= Untrack;
            foreach (var entity in _entities)
                Untrack(entity);
        }

        private void Track(E entity)
        {
            foreach (var trigger in _triggers)
                trigger.Track(entity, _ => _dirty = true);
            _dirty = true;
        }

        private void Untrack(E entity)
        {
            foreach (var trigger in _triggers)
                trigger.Untrack(entity);
            _dirty = true;
        }

        protected abstract PriorityEntityUpdateSettings ProvideUpdateSettings(C context);
        protected abstract IReadOnlyEntityCollection<E> ProvideEntityCollection(C context);
        protected virtual IEnumerable<IEntityTrigger<E>> ProvidePriorityTriggers(C context) => Array.Empty<IEntityTrigger<E>>();
        protected abstract EntityUpdatePriority GetPriority(E entity);
        protected abstract void Update(E entity, float deltaTime);
    }
}
