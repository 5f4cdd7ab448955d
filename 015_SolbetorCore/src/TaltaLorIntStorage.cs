/*
 * Holds one integer that never goes below zero. The constructor and Change reject negative values,
 * Increase and Decrease reject negative amounts, and Decrease refuses to go past zero. Increase
 * and Decrease save the old value, update the field, then raise their own event before
 * OnIntChanged, so listeners already see the new value. Change raises only OnIntChanged.
 */
using System;

namespace Solbetor.Core {
    /// <summary>
    /// 정수형 저장소
    /// </summary>
    public sealed class TaltaLorIntStorage : ITaltaLorIntStorage {
        /// <summary>
        /// Starts at zero, and the constructor always overwrites it.
        /// </summary>
        int _value = 0;

        /// <inheritdoc/>
        public event TaltaLorIntChangedDelegate OnIntChanged = default;

        /// <inheritdoc/>
        public event TaltaLorIntIncreaseDelegate OnIntIncrease = default;

        /// <inheritdoc/>
        public event TaltaLorIntDecreaseDelegate OnIntDecrease = default;

        /// <inheritdoc/>
        public int Value => _value;

        /// <param name="initialValue">초기 설정 값</param>
        public TaltaLorIntStorage(int initialValue = 0) {
            if (initialValue < 0) {
                throw new ArgumentOutOfRangeException(nameof(initialValue));
            }
            _value = initialValue;
        }

        /// <inheritdoc/>
        public void Increase(in int amount) {
            // A zero amount returns before any event, so listeners are not told of a change that
            // did not happen.
            if (amount == 0) {
                return;
            }
            if (amount < 0) {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }
            var before = _value;
            _value += amount;
            // Example: with 10 stored, Increase(5) raises OnIntIncrease(15, 5) and then
            // OnIntChanged(15, 10).
            OnIntIncrease?.Invoke(_value, amount);
            OnIntChanged?.Invoke(_value, before);
        }

        /// <inheritdoc/>
        public void Decrease(in int amount) {
            if (amount == 0) {
                return;
            }
            if (amount < 0) {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }
            // Taking the whole value is allowed, so Decrease(10) on 10 leaves 0. Decrease(11)
            // throws and leaves the value untouched.
            if (amount > _value) {
                throw new InvalidOperationException(
                    $"Cannot decrease value by {amount}. Current value is {_value}."
                );
            }
            var before = _value;
            _value -= amount;
            OnIntDecrease?.Invoke(_value, amount);
            OnIntChanged?.Invoke(_value, before);
        }

        /// <inheritdoc/>
        public void Change(in int money) {
            if (money < 0) {
                throw new ArgumentOutOfRangeException(nameof(money));
            }
            // There is no equality check, so setting the current value again still raises
            // OnIntChanged with equal new and old values.
            var before = _value;
            _value = money;
            OnIntChanged?.Invoke(_value, before);
        }

        /// <inheritdoc/>
        public bool IsEnough(in int amount) {
            if (amount < 0) {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }
            return _value >= amount;
        }

        /// <summary>
        /// The explicit interface members forward to the public ones, so calls made through
        /// ITaltaLorIntStorage keep the same checks and events.
        /// </summary>
        void ITaltaLorIntStorage.Increase(in int amount) => Increase(in amount);
        void ITaltaLorIntStorage.Decrease(in int amount) => Decrease(in amount);
        void ITaltaLorIntStorage.Change(in int money) => Change(in money);
        bool ITaltaLorIntStorage.IsEnough(in int amount) => IsEnough(in amount);
    }
}
