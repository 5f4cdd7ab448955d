using Atomic.Elements;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Forwards an entity's trigger enter and exit events to its trigger enter and exit commands,
    /// passing along the collider. Init must run before Enable because Enable subscribes to the
    /// cached TriggerEvents. Disable removes the same handlers.
    /// </summary>
    public class TriggerEventsBehaviour : IGameEntityInit, IGameEntityEnable, IGameEntityDisable
    {
        // Members
        private TriggerEvents _triggerEvents;
        private ICommand<Collider> _enterCommand;
        private ICommand<Collider> _exitCommand;

        // Methods
        public void Init(IGameEntity entity)
        {
            _enterCommand = entity.GetTriggerEnterCommand();
            _exitCommand = entity.GetTriggerExitCommand();
            // Each of these values must already be on the entity, as TriggerEventsInstaller adds
            // them.
            _triggerEvents = entity.GetTriggerEvents();
        }

        public void Enable(IGameEntity entity)
        {
            // Calling Enable twice without a Disable in between would subscribe twice and forward
            // each event twice.
            _triggerEvents.OnEntered += OnTriggerEntered;
            _triggerEvents.OnExited += OnTriggerExited;
        }

        private void OnTriggerEntered(Collider col)
        {
            _enterCommand.Invoke(col);
        }

        private void OnTriggerExited(Collider col)
        {
            _exitCommand.Invoke(col);
        }

        public void Disable(IGameEntity entity)
        {
            // Unsubscribing the same method groups removes exactly the handlers added in Enable.
            _triggerEvents.OnEntered -= OnTriggerEntered;
            _triggerEvents.OnExited -= OnTriggerExited;
        }
    }
}
