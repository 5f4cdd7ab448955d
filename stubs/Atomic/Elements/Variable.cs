// Replacement for Atomic.Elements: a plain value holder.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    [Serializable]
    public class Variable<T> : IVariable<T>
    {
        [SerializeField] private T _value;

        public T Value
        {
            get => _value;
            set => _value = value;
        }

        public Variable()
        {
        }

        public Variable(T value)
        {
            _value = value;
        }

        public static implicit operator Variable<T>(T value) => new(value);
    }
}
