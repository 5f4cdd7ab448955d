// Replacement for Atomic.Elements: a yes/no test of one argument, and one that runs a delegate.
using System;

namespace Atomic.Elements
{
    public interface IPredicate<in T>
    {
        bool Invoke(T arg);
    }

    public class InlinePredicate<T> : IPredicate<T>
    {
        private readonly Func<T, bool> _predicate;

        public InlinePredicate(Func<T, bool> predicate)
        {
            _predicate = predicate;
        }

        public bool Invoke(T arg) => _predicate(arg);
    }
}
