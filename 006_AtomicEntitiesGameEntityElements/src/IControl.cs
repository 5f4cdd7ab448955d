/*
 * Tracks whether AI or the player controls an entity, with events when control is acquired or
 * released.
 */
using AtomicEntities.GameEntity.Core;
using System;

namespace AtomicEntities.GameEntity.Elements
{
    public enum ControlSource
    {
        AI,
        Player,
        /// <summary>
        /// Input shares Player's value, so the two compare equal.
        /// </summary>
        Input = Player
    }

    public interface IControl
    {
        ControlSource Source { get; }

        bool IsControlledBy(ControlSource source);

        event Action<ControlSource> OnAcquiredControl;
        event Action<ControlSource> OnReleasedControl;

        void AcquireControl(ControlSource source);
        void ReleaseControl();
    }

}
