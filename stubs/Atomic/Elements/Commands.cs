// Replacement for Atomic.Elements: commands: Invoke runs the added actions in order, then tells the subscribers.
using System;
using System.Collections.Generic;

namespace Atomic.Elements
{
    public interface ICommand : IAction
    {
        void Subscribe(Action action);
        void Unsubscribe(Action action);
    }

    public interface ICommand<T> : IAction<T>
    {
        ICommand<T> AddAction(Action<T> action);
        ICommand<T> AddCondition(Func<T, bool> condition);
        void Subscribe(Action<T> action);
        void Unsubscribe(Action<T> action);
    }

    /// <summary>Subscribers hear every Invoke, whatever the actions did with it.</summary>
    public class Command : ICommand
    {
        private readonly List<Action> _actions = new();
        private Action _subscribers;

        public Command AddAction(Action action)
        {
            _actions.Add(action);
            return this;
        }

        public void Invoke()
        {
            foreach (var action in _actions.ToArray())
                action();
            _subscribers?.Invoke();
        }

        public void Subscribe(Action action) => _subscribers += action;
        public void Unsubscribe(Action action) => _subscribers -= action;
    }

    /// <summary>When a condition fails, nothing runs and no subscriber hears of it.</summary>
    public class Command<T> : ICommand<T>
    {
        private readonly List<Action<T>> _actions = new();
        private readonly List<Func<T, bool>> _conditions = new();
        private Action<T> _subscribers;

        public ICommand<T> AddAction(Action<T> action)
        {
            _actions.Add(action);
            return this;
        }

        public ICommand<T> AddCondition(Func<T, bool> condition)
        {
            _conditions.Add(condition);
            return this;
        }

        public void Invoke(T arg)
        {
            foreach (var condition in _conditions.ToArray())
                if (!condition(arg))
                    return;
            foreach (var action in _actions.ToArray())
                action(arg);
            _subscribers?.Invoke(arg);
        }

        public void Subscribe(Action<T> action) => _subscribers += action;
        public void Unsubscribe(Action<T> action) => _subscribers -= action;
    }
}
