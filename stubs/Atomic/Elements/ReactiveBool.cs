// Replacement for Atomic.Elements: a reactive bool, set in the inspector.
using System;

namespace Atomic.Elements
{
    [Serializable]
    public class ReactiveBool : ReactiveVariable<bool>
    {
        public ReactiveBool()
        {
        }

        public ReactiveBool(bool value) : base(value)
        {
        }

        public static implicit operator ReactiveBool(bool value) => new(value);
    }
}
