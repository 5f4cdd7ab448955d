// Replacement for Atomic.Elements: values that tell their subscribers when they change.
using System;

namespace Atomic.Elements
{
    public interface IReactiveValue<out T> : IValue<T>
    {
        event Action<T> OnEvent;
    }

    public interface IReactiveVariable<T> : IVariable<T>, IReactiveValue<T>
    {
    }
}
