// Replacement for Atomic.Elements: a subscription to a reactive value; disposing it unsubscribes.
using System;

namespace Atomic.Elements
{
    public readonly struct Subscription<T> : IDisposable
    {
        private readonly IReactiveValue<T> _source;
        private readonly Action<T> _action;

        public Subscription(IReactiveValue<T> source, Action<T> action)
        {
            _source = source;
            _action = action;
        }

        public void Dispose()
        {
            if (_source != null)
                _source.OnEvent -= _action;
        }
    }
}
