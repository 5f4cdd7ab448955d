// Replacement for Atomic.Entities: the entity itself: values, tags, behaviours in add order and their phases.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Atomic.Entities
{
    /// <summary>
    /// A behaviour added after Init or Enable catches up with the phases the entity has passed; one
    /// deleted while enabled gets Disable, then Dispose.
    /// </summary>
    public class Entity : IEntity
    {
        private static int _nextId;

        private readonly IEntity _owner;
        private readonly HashSet<int> _tags;
        private readonly Dictionary<int, object> _values;
        private readonly List<IEntityBehaviour> _behaviours;
        private bool _initialized;
        private bool _enabled;

        public string Name { get; }
        public int InstanceID { get; }

        public Entity(string name = null, int tagCapacity = 0, int valueCapacity = 0, int behaviourCapacity = 0)
            : this(null, name, tagCapacity, valueCapacity, behaviourCapacity)
        {
        }

        /// <summary>The core of an entity that is another object (a scene entity), passed to behaviours as itself.</summary>
        internal Entity(IEntity owner, string name, int tagCapacity = 0, int valueCapacity = 0, int behaviourCapacity = 0)
        {
            _owner = owner ?? this;
            Name = name;
            InstanceID = Interlocked.Increment(ref _nextId);
            _tags = new HashSet<int>(tagCapacity);
            _values = new Dictionary<int, object>(valueCapacity);
            _behaviours = new List<IEntityBehaviour>(behaviourCapacity);
        }

        public bool HasTag(int key) => _tags.Contains(key);
        public bool AddTag(int key) => _tags.Add(key);
        public bool DelTag(int key) => _tags.Remove(key);

        /// <summary>Throws KeyNotFoundException when the key holds nothing; TryGetValue is for optional values.</summary>
        public T GetValue<T>(int key) => (T)_values[key];

        public bool TryGetValue<T>(int key, out T value)
        {
            if (_values.TryGetValue(key, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }

        /// <summary>Throws when the key already holds a value; SetValue replaces.</summary>
        public void AddValue<T>(int key, T value) => _values.Add(key, value);
        public void SetValue<T>(int key, T value) => _values[key] = value;
        public bool HasValue(int key) => _values.ContainsKey(key);
        public bool DelValue(int key) => _values.Remove(key);

        public void AddBehaviour(IEntityBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
            if (_initialized && behaviour is IEntityInit init)
                init.Init(_owner);
            if (_enabled && behaviour is IEntityEnable enable)
                enable.Enable(_owner);
        }

        public T AddBehaviour<T>() where T : IEntityBehaviour, new()
        {
            var behaviour = new T();
            AddBehaviour(behaviour);
            return behaviour;
        }

        public bool DelBehaviour(IEntityBehaviour behaviour)
        {
            if (!_behaviours.Remove(behaviour))
                return false;
            if (_enabled && behaviour is IEntityDisable disable)
                disable.Disable(_owner);
            if (_initialized && behaviour is IEntityDispose dispose)
                dispose.Dispose(_owner);
            return true;
        }

        public void WhenInit(Action action) => AddBehaviour(new Callback { OnInit = action });
        public void WhenEnable(Action action) => AddBehaviour(new Callback { OnEnable = action });
        public void WhenDisable(Action action) => AddBehaviour(new Callback { OnDisable = action });
        public void WhenDispose(Action action) => AddBehaviour(new Callback { OnDispose = action });
        public void WhenFixedTick(Action<float> action) => AddBehaviour(new Callback { OnFixedTick = action });

        public void Init()
        {
            if (_initialized)
                return;
            _initialized = true;
            Each<IEntityInit>(b => b.Init(_owner));
        }

        /// <summary>Inits first if the entity has not been.</summary>
        public void Enable()
        {
            Init();
            if (_enabled)
                return;
            _enabled = true;
            Each<IEntityEnable>(b => b.Enable(_owner));
        }

        public void Disable()
        {
            if (!_enabled)
                return;
            _enabled = false;
            Each<IEntityDisable>(b => b.Disable(_owner));
        }

        /// <summary>Disables first if enabled; an entity never inited is not disposed.</summary>
        public void Dispose()
        {
            Disable();
            if (!_initialized)
                return;
            _initialized = false;
            Each<IEntityDispose>(b => b.Dispose(_owner));
        }

        public void Tick(float deltaTime)
        {
            if (_enabled)
                Each<IEntityTick>(b => b.Tick(_owner, deltaTime));
        }

        public void FixedTick(float deltaTime)
        {
            if (_enabled)
                Each<IEntityFixedTick>(b => b.FixedTick(_owner, deltaTime));
        }

        public void LateTick(float deltaTime)
        {
            if (_enabled)
                Each<IEntityLateTick>(b => b.LateTick(_owner, deltaTime));
        }

        /// <summary>Calls each behaviour that has the phase, in add order; one added meanwhile waits for the next call.</summary>
        private void Each<T>(Action<T> call) where T : IEntityBehaviour
        {
            foreach (var behaviour in _behaviours.ToArray())
                if (behaviour is T phase)
                    call(phase);
        }

        /// <summary>Settings a factory hands to the entity it creates; the entity itself reads none.</summary>
        [Serializable]
        public sealed class Settings
        {
        }

        /// <summary>A When* callback, kept among the behaviours so that it runs in add order.</summary>
        private sealed class Callback : IEntityInit, IEntityEnable, IEntityDisable, IEntityDispose, IEntityFixedTick
        {
            internal Action OnInit, OnEnable, OnDisable, OnDispose;
            internal Action<float> OnFixedTick;

            public void Init(IEntity entity) => OnInit?.Invoke();
            public void Enable(IEntity entity) => OnEnable?.Invoke();
            public void Disable(IEntity entity) => OnDisable?.Invoke();
            public void Dispose(IEntity entity) => OnDispose?.Invoke();
            public void FixedTick(IEntity entity, float deltaTime) => OnFixedTick?.Invoke(deltaTime);
        }
    }
}
