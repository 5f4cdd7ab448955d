// Replacement for Atomic.Elements: a value set in the inspector and only read by the code.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    [Serializable]
    public class Const<T> : IValue<T>
    {
        [SerializeField] private T _value;

        public T Value => _value;

        public Const()
        {
        }

        public Const(T value)
        {
            _value = value;
        }

        public static implicit operator Const<T>(T value) => new(value);
        public static implicit operator T(Const<T> value) => value.Value;
    }
}
