/*
 * Tracks which source controls the entity, with AI as the fallback owner. Acquiring a new source,
 * or releasing back to AI, raises the released event for the old source before the acquired event
 * for the new one.
 */
using System;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
	[Serializable]
	public sealed class Control : IControl
	{
		public ControlSource Source { get; private set; }

		public bool IsControlledBy(ControlSource source)
		{
			return Source == source;
		}

		public event Action<ControlSource> OnAcquiredControl;
		public event Action<ControlSource> OnReleasedControl;

		public void AcquireControl(ControlSource source)
		{
			// Re-acquiring the current source changes nothing and fires no events.
			if (Source == source)
			{
				return;
			}

			var previous = Source;
			Source = source;

			OnReleasedControl?.Invoke(previous);
			OnAcquiredControl?.Invoke(source);
		}

		public void ReleaseControl()
		{
			if (Source == ControlSource.AI)
			{
				return;
			}

			var previous = Source;
			Source = ControlSource.AI;

			OnReleasedControl?.Invoke(previous);
			OnAcquiredControl?.Invoke(Source);
		}
	}
}
