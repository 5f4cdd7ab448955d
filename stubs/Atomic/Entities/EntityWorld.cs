// Replacement for Atomic.Entities: worlds of entities that follow an owner's phases, filtered views of them, and triggers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Atomic.Entities
{
    public interface IReadOnlyEntityCollection<E> : IEnumerable<E> where E : IEntity
    {
        event Action<E> OnAdded;
        event Action<E> OnRemoved;
    }

    /// <summary>
    /// Once bound, a member gets the owner's phases: one added to an inited or enabled world catches up,
    /// one removed from an enabled world is disabled. Scene entities run their own phases.
    /// </summary>
    public class EntityWorld<E> : IReadOnlyEntityCollection<E> where E : IEntity
    {
        private readonly List<E> _entities = new();
        private bool _initialized;
        private bool _enabled;

        public event Action<E> OnAdded;
        public event Action<E> OnRemoved;

        public bool Add(E entity)
        {
            if (_entities.Contains(entity))
                return false;
            _entities.Add(entity);
            if (entity is Entity member)
            {
                if (_initialized)
                    member.Init();
                if (_enabled)
                    member.Enable();
            }
            OnAdded?.Invoke(entity);
            return true;
        }

        public bool Remove(E entity)
        {
            if (!_entities.Remove(entity))
                return false;
            if (entity is Entity member)
                member.Disable();
            OnRemoved?.Invoke(entity);
            return true;
        }

        public void BindTo(IEntity owner) => owner.AddBehaviour(new Binding(this));

        private void Each(Action<Entity> call)
        {
            foreach (var entity in _entities.ToArray())
                if (entity is Entity member)
                    call(member);
        }

        public IEnumerator<E> GetEnumerator() => _entities.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private sealed class Binding : IEntityInit, IEntityEnable, IEntityTick, IEntityFixedTick, IEntityLateTick,
            IEntityDisable, IEntityDispose
        {
            private readonly EntityWorld<E> _world;

            public Binding(EntityWorld<E> world)
            {
                _world = world;
            }

            public void Init(IEntity owner)
            {
                _world._initialized = true;
                _world.Each(e => e.Init());
            }

            public void Enable(IEntity owner)
            {
                _world._enabled = true;
                _world.Each(e => e.Enable());
            }

            public void Tick(IEntity owner, float deltaTime) => _world.Each(e => e.Tick(deltaTime));
            public void FixedTick(IEntity owner, float deltaTime) => _world.Each(e => e.FixedTick(deltaTime));
            public void LateTick(IEntity owner, float deltaTime) => _world.Each(e => e.LateTick(deltaTime));

            public void Disable(IEntity owner)
            {
                _world._enabled = false;
                _world.Each(e => e.Disable());
            }

            public void Dispose(IEntity owner)
            {
                _world._initialized = false;
                _world.Each(e => e.Dispose());
            }
        }
    }

    /// <summary>
    /// The members of a source that pass the predicate, judged at each read, so the triggers that would say
    /// when a member's standing changed have nothing to refresh; OnAdded/OnRemoved report members as they
    /// come and go.
    /// </summary>
    public class EntityFilter<E> : IReadOnlyEntityCollection<E> where E : IEntity
    {
        private readonly IReadOnlyEntityCollection<E> _source;
        private readonly Predicate<E> _predicate;

        public event Action<E> OnAdded;
        public event Action<E> OnRemoved;

        public EntityFilter(IReadOnlyEntityCollection<E> source, Predicate<E> predicate, IEntityTrigger<E>[] triggers)
        {
            _source = source;
            _predicate = predicate;
            _source.OnAdded += e =>
            {
                if (_predicate(e))
                    OnAdded?.Invoke(e);
            };
            _source.OnRemoved += e => OnRemoved?.Invoke(e);
        }

        public IEnumerator<E> GetEnumerator()
        {
            foreach (var entity in _source)
                if (_predicate(entity))
                    yield return entity;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Calls back when something about a tracked entity changes.</summary>
    public interface IEntityTrigger<E> where E : IEntity
    {
        void Track(E entity, Action<E> callback);
        void Untrack(E entity);
    }

    /// <summary>Tracks through a subscription, disposed to untrack.</summary>
    public abstract class SubscriptionEntityTrigger<E, TSub> : IEntityTrigger<E> where E : IEntity where TSub : IDisposable
    {
        private readonly Dictionary<E, TSub> _subscriptions = new();

        void IEntityTrigger<E>.Track(E entity, Action<E> callback)
        {
            if (!_subscriptions.ContainsKey(entity))
                _subscriptions.Add(entity, Track(entity, callback));
        }

        public void Untrack(E entity)
        {
            if (_subscriptions.Remove(entity, out var subscription))
                subscription.Dispose();
        }

        protected abstract TSub Track(E entity, Action<E> callback);
    }
}
