// Replacement for Atomic.Elements: a set of subscriptions disposed together.
using System;
using System.Collections.Generic;

namespace Atomic.Elements
{
    public class DisposableComposite : IDisposable
    {
        private readonly List<IDisposable> _items = new();

        public void Add(IDisposable item) => _items.Add(item);

        /// <summary>Disposes every item once and forgets them.</summary>
        public void Dispose()
        {
            foreach (var item in _items)
                item.Dispose();
            _items.Clear();
        }
    }

    public static class DisposableExtensions
    {
        public static void AddTo<T>(this T disposable, DisposableComposite composite) where T : IDisposable => composite.Add(disposable);
    }
}
