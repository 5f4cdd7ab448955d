using Atomic.Ext;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Scene component that runs its serialized TriggerEventsInstaller on the entity, adding
    /// trigger events, commands and the forwarding behaviour.
    /// </summary>
    public sealed class TriggerEventsSceneInstaller : GameSceneEntityInstaller
    {
        // Members
        [SerializeField] private TriggerEventsInstaller _installer;

        // Methods
        public override void Install(IGameEntity entity)
        {
            _installer.Install(entity);
        }
    }
}
