// Replacement for Atomic.Elements: events that call their subscribers at once, in subscription order.
using System;

namespace Atomic.Elements
{
    public interface IEvent
    {
        void Subscribe(Action action);
        void Unsubscribe(Action action);
        void Invoke();
    }

    public interface IEvent<T>
    {
        void Subscribe(Action<T> action);
        void Unsubscribe(Action<T> action);
        void Invoke(T arg);
    }

    public interface IEvent<T1, T2>
    {
        void Subscribe(Action<T1, T2> action);
        void Unsubscribe(Action<T1, T2> action);
        void Invoke(T1 arg1, T2 arg2);
    }

    public class Event : IEvent
    {
        private Action _subscribers;

        public void Subscribe(Action action) => _subscribers += action;
        public void Unsubscribe(Action action) => _subscribers -= action;
        public void Invoke() => _subscribers?.Invoke();
    }

    public class Event<T> : IEvent<T>
    {
        private Action<T> _subscribers;

        public void Subscribe(Action<T> action) => _subscribers += action;
        public void Unsubscribe(Action<T> action) => _subscribers -= action;
        public void Invoke(T arg) => _subscribers?.Invoke(arg);
    }

    public class Event<T1, T2> : IEvent<T1, T2>
    {
        private Action<T1, T2> _subscribers;

        public void Subscribe(Action<T1, T2> action) => _subscribers += action;
        public void Unsubscribe(Action<T1, T2> action) => _subscribers -= action;
        public void Invoke(T1 arg1, T2 arg2) => _subscribers?.Invoke(arg1, arg2);
    }
}
