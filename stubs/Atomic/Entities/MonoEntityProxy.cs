// Replacement for Atomic.Entities: a component that stands for another scene entity, forwarding everything to it.
using System;
using UnityEngine;

namespace Atomic.Entities
{
    public class MonoEntityProxy<T> : MonoBehaviour, IEntity where T : MonoEntity
    {
        [SerializeField] private T _source;

        public string Name => _source.Name;
        public int InstanceID => _source.InstanceID;

        public bool HasTag(int key) => _source.HasTag(key);
        public bool AddTag(int key) => _source.AddTag(key);
        public bool DelTag(int key) => _source.DelTag(key);
        public TValue GetValue<TValue>(int key) => _source.GetValue<TValue>(key);
        public bool TryGetValue<TValue>(int key, out TValue value) => _source.TryGetValue(key, out value);
        public void AddValue<TValue>(int key, TValue value) => _source.AddValue(key, value);
        public void SetValue<TValue>(int key, TValue value) => _source.SetValue(key, value);
        public bool HasValue(int key) => _source.HasValue(key);
        public bool DelValue(int key) => _source.DelValue(key);
        public void AddBehaviour(IEntityBehaviour behaviour) => _source.AddBehaviour(behaviour);
        public TBehaviour AddBehaviour<TBehaviour>() where TBehaviour : IEntityBehaviour, new() => _source.AddBehaviour<TBehaviour>();
        public bool DelBehaviour(IEntityBehaviour behaviour) => _source.DelBehaviour(behaviour);
        public void WhenInit(Action action) => _source.WhenInit(action);
        public void WhenEnable(Action action) => _source.WhenEnable(action);
        public void WhenDisable(Action action) => _source.WhenDisable(action);
        public void WhenDispose(Action action) => _source.WhenDispose(action);
        public void WhenFixedTick(Action<float> action) => _source.WhenFixedTick(action);
    }
}
