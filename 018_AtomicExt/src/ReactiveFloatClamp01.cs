/*
 * Holds a float kept within 0 to 1 and raises an event with the clamped value whenever an
 * assignment changes it. Constructors and the implicit float conversion also clamp but raise
 * nothing. Dispose drops all subscribers.
 */
using System;
using System.Globalization;
using Atomic.Elements;
using UnityEngine;

namespace Atomic.Ext {
  [Serializable]
  public class ReactiveFloatClamp01 : IReactiveVariable<float> {
    [SerializeField, Range(RANGE_MIN, RANGE_MAX)]
    private float value;

    public float Value {
      get => value;
      set {
        var valueClamp01 = Mathf.Clamp01(value);
        // The comparison uses the clamped value, so setting 1.5 when the value is already 1 raises
        // no event.
        if (Math.Abs(this.value - valueClamp01) > float.Epsilon) {
          this.value = valueClamp01;
          OnEvent?.Invoke(valueClamp01);
        }
      }
    }

    public event Action<float> OnEvent;

    private const int RANGE_MIN = 0;
    private const int RANGE_MAX = 1;

    public ReactiveFloatClamp01() {
      value = 0;
    }

    public ReactiveFloatClamp01(float value) {
      this.value = Mathf.Clamp01(value);
    }

    public static implicit operator ReactiveFloatClamp01(float value) {
      return new ReactiveFloatClamp01(value);
    }

    private void InvokeEvent(float value) {
      OnEvent?.Invoke(value);
    }

    public void Dispose() {
      OnEvent = null;
    }

    public override string ToString() {
      // Invariant culture prints 0.5 whatever the locale.
      return value.ToString(CultureInfo.InvariantCulture);
    }
  }
}
