// Replacement for Atomic.Elements: a value that tells its subscribers when it changes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Elements
{
    /// <summary>Setting the value it already holds raises nothing.</summary>
    [Serializable]
    public class ReactiveVariable<T> : IReactiveVariable<T>
    {
        [SerializeField] private T _value;

        public event Action<T> OnEvent;

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                    return;
                _value = value;
                OnEvent?.Invoke(value);
            }
        }

        public ReactiveVariable()
        {
        }

        public ReactiveVariable(T value)
        {
            _value = value;
        }

        public static implicit operator ReactiveVariable<T>(T value) => new(value);
    }
}
