using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    [Serializable]
    public sealed class TriggerEventsInstaller : IGameEntityInstaller
    {
        // Members
        [SerializeField] private TriggerEvents _triggerEvents;

        // Methods
        public void Install(IGameEntity entity)
        {
            // Add Instance Variables
            entity.AddTriggerEvents(_triggerEvents);
            // The commands start with no actions; other installers, such as
            // TriggerEventsSceneCallbackInstaller, attach actions to them later.
            entity.AddTriggerEnterCommand(new Command<Collider>());
            entity.AddTriggerExitCommand(new Command<Collider>());

            // AddBehaviour
            entity.AddBehaviour(new TriggerEventsBehaviour());
        }
    }
}
