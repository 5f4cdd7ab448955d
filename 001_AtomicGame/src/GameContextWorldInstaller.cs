/*
 * Gives a game context an entity world and a multi-entity pool. The pool is built from the
 * serialized catalog, with the context passed as its argument. The world is bound to the context
 * before both are added.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    [System.Serializable]
    public class GameContextWorldInstaller : GameContextInstaller
    {
        [SerializeField]
        private GameEntityCatalog _entityCatalog;
        
        public override void Install(IGameContext context)
        {
            var world = new EntityWorld<IGameEntity>();
            world.BindTo(context);
            context.AddEntityPool(new MultiEntityPool<string, IGameEntity, Args<IGameContext>>(_entityCatalog, new Args<IGameContext>(context)));
            context.AddEntityWorld(world);
        }
    }
}
