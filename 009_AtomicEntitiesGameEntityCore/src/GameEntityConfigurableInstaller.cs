/*
 * An inspector-configured installer that runs a list of nested installers on an entity and then
 * attaches a list of behaviours to it.
 */
using System;
using UnityEngine;

namespace AtomicEntities.GameEntity.Core
{
    [Serializable]
    public class GameEntityConfigurableInstaller : GameEntityInstaller
    {
        /// <summary>
        /// SerializeReference lets the inspector hold plain-class instances of any implementing
        /// type.
        /// </summary>
        [SerializeReference] private IGameEntityInstaller[] _installers;
        [SerializeReference] private IGameEntityBehaviour[] _behaviours;

        public override void Install(IGameEntity entity)
        {
            if (_installers != null)
            {
                foreach (var installer in _installers)
                {
                    if (installer != null)
                        installer.Install(entity);
                }
            }
            
            // Behaviours are added only after every nested installer has run, and null arrays or
            // null entries are skipped.
            if (_behaviours != null)
            {
                foreach (var behaviour in _behaviours)
                {
                    if (behaviour != null)
                        entity.AddBehaviour(behaviour);
                }
            }
        }
    }
}
