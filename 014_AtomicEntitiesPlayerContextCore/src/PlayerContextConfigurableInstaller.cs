 /*
  * Installs a player context from two inspector-set arrays: each nested installer runs first, in
  * array order, and then each behaviour is added, so behaviours are added only after every
  * installer has run.
  */
 using System;
using UnityEngine;


namespace AtomicEntities.PlayerContext.Core
{
    [Serializable]
    public class PlayerContextConfigurableInstaller : PlayerContextInstaller
    {
        [SerializeReference] private IPlayerContextInstaller[] _installers;

        [SerializeReference] private IPlayerContextBehaviour[] _behaviours;

        public override void Install(IPlayerContext entity)
        {
            if (this._installers != null)
            {
                foreach (var installer in this._installers)
                {
                    // Null array entries are skipped in both loops, and a null array skips its
                    // whole loop.
                    installer?.Install(entity);
                }
            }

            if (this._behaviours != null)
            {
                foreach (var behaviour in this._behaviours)
                {
                    if (behaviour != null)
                    {
                        entity.AddBehaviour(behaviour);
                    }
                }
            }
        }
    }
}
