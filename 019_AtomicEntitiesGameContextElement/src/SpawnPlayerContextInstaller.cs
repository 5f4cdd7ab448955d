/*
 * Instantiates the player-context prefab under this installer's transform through the DI helper.
 * It then stores the instance on the game context, where GetPlayerContext reads it.
 */
using AtomicEntities.GameContext.Core;
using AtomicEntities.PlayerContext.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class SpawnPlayerContextInstaller : SceneGameContextInstaller
    {
        [SerializeField]
        private ScenePlayerContext _prefabPlayerContext;

        public override void Install(IGameContext context)
        {
            context.AddPlayerContext(TaltaLorDi.Instantiate(_prefabPlayerContext, transform, TaltaLorInstantiateMode.KeepSceneObject));
        }
    }
}
