// Replacement for Atomic.Entities: the entity contract: values by int key, tags, behaviours and phase callbacks.
using System;

namespace Atomic.Entities
{
    public interface IEntity
    {
        string Name { get; }
        int InstanceID { get; }

        bool HasTag(int key);
        bool AddTag(int key);
        bool DelTag(int key);

        T GetValue<T>(int key);
        bool TryGetValue<T>(int key, out T value);
        void AddValue<T>(int key, T value);
        void SetValue<T>(int key, T value);
        bool HasValue(int key);
        bool DelValue(int key);

        void AddBehaviour(IEntityBehaviour behaviour);
        T AddBehaviour<T>() where T : IEntityBehaviour, new();
        bool DelBehaviour(IEntityBehaviour behaviour);

        void WhenInit(Action action);
        void WhenEnable(Action action);
        void WhenDisable(Action action);
        void WhenDispose(Action action);
        void WhenFixedTick(Action<float> action);
    }
}
