/*
 * Base for fixed-tick systems over a game context's entities. The update settings come from the
 * serialized _settings field, which is set in the Unity inspector.
 */
using System;
using Atomic.Entities;

namespace Atomic.Game
{
    [Serializable]
    public abstract class GameContextFixedTickSystem : FixedTickEntitySystem<IGameContext, IGameEntity>
    {
        [UnityEngine.SerializeField]
        private EntityUpdateSettings _settings;
        
        protected override EntityUpdateSettings ProvideUpdateSettings(IGameContext context)
        {
            return _settings;
        }
    }
}
