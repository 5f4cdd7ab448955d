// Replacement for Atomic.Elements: subscribing to reactive values; Subscribe does not replay the current value, Observe does.
using System;

namespace Atomic.Elements
{
    public static class ReactiveExtensions
    {
        public static Subscription<T> Subscribe<T>(this IReactiveValue<T> source, Action<T> action)
        {
            source.OnEvent += action;
            return new Subscription<T>(source, action);
        }

        /// <summary>Calls the action with the current value at once, then on every change.</summary>
        public static Subscription<T> Observe<T>(this IReactiveValue<T> source, Action<T> action)
        {
            action(source.Value);
            return source.Subscribe(action);
        }

        public static void Unsubscribe<T>(this IReactiveValue<T> source, Action<T> action)
        {
            source.OnEvent -= action;
        }
    }
}
