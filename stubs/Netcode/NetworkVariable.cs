// Stand-in for Unity Netcode's NetworkVariable: a value that raises OnValueChanged(previous, current) when it changes.
using System.Collections.Generic;

namespace Unity.Netcode
{
    /// <summary>
    /// Setting Value checks no write permission and sends nothing, unlike Netcode.
    /// </summary>
    public class NetworkVariable<T>
    {
        public delegate void OnValueChangedDelegate(T previousValue, T newValue);

        public OnValueChangedDelegate OnValueChanged;
        private T _value;

        public NetworkVariable(T value = default) => _value = value;

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                var previous = _value;
                _value = value;
                OnValueChanged?.Invoke(previous, value);
            }
        }
    }
}
