/*
 * Adds the player-controllable flag and its driving behaviour, but only when the entity already
 * has control; otherwise it logs an error and adds nothing.
 */
using Atomic.Elements;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class PlayerInstaller : Core.SceneGameEntityInstaller
    {
        public override void Install(Core.IGameEntity entity)
        {
            if (!entity.HasControl())
            {
                Debug.LogError("Control is not installed on the entity.");
                return;
            }
            
            entity.AddPlayerControllable(new ReactiveVariable<bool>());
            entity.AddBehaviour(new PlayerBehaviour());
        }
    }
}
