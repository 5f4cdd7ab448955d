// Replacement for Atomic.Elements: a list held as an entity value.
using System.Collections.Generic;

namespace Atomic.Elements
{
    public interface IReactiveList<T> : IList<T>
    {
    }

    public class ReactiveList<T> : List<T>, IReactiveList<T>
    {
        public ReactiveList(int capacity = 0) : base(capacity)
        {
        }
    }
}
