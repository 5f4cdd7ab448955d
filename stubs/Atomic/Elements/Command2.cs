// Replacement for Atomic.Elements: commands of two arguments: Invoke runs the added actions in order.
using System;
using System.Collections.Generic;

namespace Atomic.Elements
{
    public interface ICommand<T1, T2> : IAction<T1, T2>
    {
    }

    public class Command<T1, T2> : ICommand<T1, T2>
    {
        private readonly List<Action<T1, T2>> _actions = new();

        public ICommand<T1, T2> AddAction(Action<T1, T2> action)
        {
            _actions.Add(action);
            return this;
        }

        public void Invoke(T1 arg1, T2 arg2)
        {
            foreach (var action in _actions.ToArray())
                action(arg1, arg2);
        }
    }
}
