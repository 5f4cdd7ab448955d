// Replacement for Atomic.Elements: functions, values and variables: things that give a value when invoked.
namespace Atomic.Elements
{
    public interface IFunction<out R>
    {
        R Invoke();
    }

    public interface IFunction<in T, out R>
    {
        R Invoke(T arg);
    }

    public interface IValue<out T> : IFunction<T>
    {
        T Value { get; }

        T IFunction<T>.Invoke() => Value;
    }

    public interface IVariable<T> : IValue<T>
    {
        new T Value { get; set; }
    }
}
