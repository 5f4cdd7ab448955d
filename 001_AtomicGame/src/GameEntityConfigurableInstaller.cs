/*
 * Serializable installer that first runs each configured installer on the entity and then attaches
 * each configured behaviour. A null array or a null entry is skipped.
 */
using Atomic.Ext;
using System;
using UnityEngine;

namespace Atomic.Game
{
    [Serializable]
    public class GameEntityConfigurableInstaller : GameEntityInstaller
    {
        // Members
        [SerializeReference] private IGameEntityInstaller[] _installers;
        /// <summary>
        /// These behaviours are added only after all installers above have run on the entity.
        /// </summary>
        [SerializeReference] private IGameEntityBehaviour[] _behaviours;

        // Methods
        public override void Install(IGameEntity entity)
        {
            // Installers
            if (_installers != null)
                foreach (var installer in _installers)
                    installer?.Install(entity);

            // Behaviours
            if (_behaviours != null)
                foreach (var behaviour in _behaviours)
                    if (behaviour != null)
                        entity.AddBehaviour(behaviour);
        }
    }
}
