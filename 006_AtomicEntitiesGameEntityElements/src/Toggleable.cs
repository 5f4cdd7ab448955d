/*
 * Base for components driven by a reactive boolean: while enabled, each value change runs
 * OnToggle, and enabling runs it once with the current value so the component matches the stored
 * state.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public abstract class Toggleable : TaltaLorMonoBehaviour, IToggleable
    {
        [SerializeField] protected ReactiveBool _toggle = false;

        protected abstract void OnToggle(bool value);

        public bool Toggle
        {
            get => _toggle.Value;
            set => _toggle.Value = value;
        }

        private void OnEnable()
        {
            _toggle.Subscribe(OnToggle);
            OnToggle(_toggle.Value);
        }

        private void OnDisable()
        {
            // While disabled, changes are stored but OnToggle doesn't run until the next enable.
            _toggle.Unsubscribe(OnToggle);
        }
    }
}
