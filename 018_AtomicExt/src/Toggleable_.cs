/*
 * Keeps a serialized reactive boolean and passes its value to an abstract OnToggle, so subclasses
 * only decide how the state is shown.
 */
using UnityEngine;
using Solbetor.Core;
using AudioEngine.Composite;
using Atomic.Elements;

namespace Atomic.Ext
{
    public interface IToggleable
    {
        bool Toggle { get; set; }
    }

    public abstract class Toggleable : TaltaLorMonoBehaviour, IToggleable
    {
        [SerializeField]
        protected ReactiveBool _toggle = false;
        public bool Toggle { get => _toggle.Value; set => _toggle.Value = value; }


        private void OnEnable()
        {
            _toggle.Subscribe(OnToggle);
            // Applying the current value at once keeps the visuals in step with the value set in
            // the Inspector or changed while disabled.
            OnToggle(_toggle.Value);
        }

        private void OnDisable()
        {
            _toggle.Unsubscribe(OnToggle);
        }

        protected abstract void OnToggle(bool value);
    }
}
