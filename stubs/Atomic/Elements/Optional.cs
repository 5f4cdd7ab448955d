// Replacement for Atomic.Elements: a value the inspector may leave switched off.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    [Serializable]
    public struct Optional<T>
    {
        [SerializeField] private bool _active;
        [SerializeField] private T _value;

        public bool Active => _active;
        public T Value => _value;

        public static implicit operator T(Optional<T> optional) => optional._value;
    }
}
