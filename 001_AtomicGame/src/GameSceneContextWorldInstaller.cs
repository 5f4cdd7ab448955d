/*
 * Scene installer that builds the world setup in order. It installs the entity world and pool,
 * then the world view, then adds the movement fixed-tick system as a behaviour. The order matters
 * because the view installer reads the world that the first installer adds.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    [RequireComponent(typeof(GameEntityWorldView))]
    public class GameSceneContextWorldInstaller : GameSceneContextInstaller
    {
        [SerializeField]
        private GameContextWorldInstaller _worldInstaller;
        
        [SerializeField]
        private GameContextWorldViewInstaller _worldViewInstaller;

        [SerializeField]
        private WorldMoveFixedTickSystem _moveFixedTickSystem;
        
        public override void Install(IGameContext context)
        {
            context.Install(_worldInstaller);
            context.Install(_worldViewInstaller);
            context.AddBehaviour(_moveFixedTickSystem);
        }
    }
}
