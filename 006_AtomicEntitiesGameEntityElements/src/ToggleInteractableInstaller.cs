/*
 * Flips a reactive boolean on each interaction and mirrors it onto every listed toggleable, then
 * raises the change event and the true or false event. On enable it subscribes to the value and
 * pushes the current state to the toggleables. On disable it unsubscribes.
 */
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using UnityEngine.Events;

namespace AtomicEntities.GameEntity.Elements
{
	public sealed class ToggleInteractableInstaller : OnInteractedBaseInstaller
	{
		private const string DefaultsGroup = "Defaults";
		private const string UnityEventsGroup = "Unity Events";

		[SerializeField] private ReactiveBool _value = false;

		[SerializeField] private Toggleable[] _toggleables;

		[Space(15)]
		[SerializeField] private UnityEvent<bool> _onValueChanged;
		[SerializeField] private UnityEvent _onValueTrue;
		[SerializeField] private UnityEvent _onValueFalse;

		public override void Install(IGameEntity entity)
		{
			// Keeps the base interaction subscription; without it OnInteracted would never be
			// called.
			base.Install(entity);

			entity.WhenEnable(() =>
			{
				_value.Subscribe(OnToggleValueChanged);
				OnToggleValueChanged(_value.Value);
			});

			entity.WhenDisable(() => _value.Unsubscribe(OnToggleValueChanged));
		}

		protected override void OnInteracted(IGameEntity interactor)
		{
			SetValue(!_value.Value);
		}

		private void SetValue(bool value)
		{
			_value.Value = value;
			OnToggleValueChanged(value);
			// Runs after the toggleables are updated, so listeners see them already switched.
			_onValueChanged?.Invoke(value);

			if (value)
			{
				_onValueTrue?.Invoke();
			}
			else
			{
				_onValueFalse?.Invoke();
			}
		}

		private void OnToggleValueChanged(bool value)
		{
			foreach (var toggleable in _toggleables)
			{
				toggleable.Toggle = value;
			}
		}
	}
}
