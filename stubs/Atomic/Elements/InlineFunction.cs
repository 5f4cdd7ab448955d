// Replacement for Atomic.Elements: functions that run a delegate.
using System;

namespace Atomic.Elements
{
    public class InlineFunction<R> : IFunction<R>
    {
        private readonly Func<R> _func;

        public InlineFunction(Func<R> func)
        {
            _func = func;
        }

        public R Invoke() => _func();
    }

    public class InlineFunction<T, R> : IFunction<T, R>
    {
        private readonly Func<T, R> _func;

        public InlineFunction(Func<T, R> func)
        {
            _func = func;
        }

        public R Invoke(T arg) => _func(arg);
    }
}
