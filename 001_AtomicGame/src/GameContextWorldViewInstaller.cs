/*
 * Runs EntityBaker.BakeAll into the context's entity world, then activates the world view on that
 * world when the context initializes. It reads the world through GetEntityWorld, so the world
 * installer must run first.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    [System.Serializable]
    public class GameContextWorldViewInstaller : GameContextInstaller
    {
        [SerializeField]
        private GameEntityWorldView _entityWorldView;
        
        public override void Install(IGameContext context)
        {
            EntityBaker<IGameEntity, Args<IGameContext>>.BakeAll(new Args<IGameContext>(context),
                context.GetEntityWorld(), false);
            
            context.WhenInit(() =>
            {
                _entityWorldView.Activate(context.GetEntityWorld());
            });
        }
    }
}
