using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game
{
    /// <summary>
    /// Relays this entity's trigger enter and exit to the entity of another GameEntityView. It adds
    /// a condition and an action to each existing trigger command. The entity must already have
    /// both commands, for example from TriggerEventsInstaller.
    /// </summary>
    public sealed class TriggerEventsSceneCallbackInstaller : GameSceneEntityInstaller
    {
        // Members
        [SerializeField] private GameEntityView _callbackView;

        // Methods
        private void Reset()
        {
            // GetComponentInParent also checks this GameObject, so the nearest GameEntityView,
            // possibly this object's own, is picked.
            _callbackView = GetComponentInParent<GameEntityView>();
        }

        public override void Install(IGameEntity entity)
        {
            // The condition runs on each invoke, so the target view's entity can be created or
            // removed after installation; events are dropped while it is missing or lacks the
            // command.
            entity.GetTriggerEnterCommand()
                .AddCondition(_ => _callbackView.Entity != null && _callbackView.Entity.HasTriggerEnterCommand())
                .AddAction(col => _callbackView.Entity.GetTriggerEnterCommand().Invoke(col));

            entity.GetTriggerExitCommand()
                .AddCondition(_ => _callbackView.Entity != null && _callbackView.Entity.HasTriggerExitCommand())
                .AddAction(col => _callbackView.Entity.GetTriggerExitCommand().Invoke(col));
        }
    }
}
