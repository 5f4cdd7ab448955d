// Replacement for Atomic.Elements: actions, and actions that run a delegate.
using System;

namespace Atomic.Elements
{
    public interface IAction
    {
        void Invoke();
    }

    public interface IAction<in T>
    {
        void Invoke(T arg);
    }

    public interface IAction<in T1, in T2>
    {
        void Invoke(T1 arg1, T2 arg2);
    }

    public class InlineAction : IAction
    {
        private readonly Action _action;

        public InlineAction(Action action)
        {
            _action = action;
        }

        public void Invoke() => _action();
    }

    public class InlineAction<T> : IAction<T>
    {
        private readonly Action<T> _action;

        public InlineAction(Action<T> action)
        {
            _action = action;
        }

        public void Invoke(T arg) => _action(arg);
    }

    public class InlineAction<T1, T2> : IAction<T1, T2>
    {
        private readonly Action<T1, T2> _action;

        public InlineAction(Action<T1, T2> action)
        {
            _action = action;
        }

        public void Invoke(T1 arg1, T2 arg2) => _action(arg1, arg2);
    }
}
