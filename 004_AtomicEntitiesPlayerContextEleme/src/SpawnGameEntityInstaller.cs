/*
 * Spawns the player's game entity and a camera manager from serialized prefabs and stores both in
 * the player context, where InputBehaviour.Init later reads them.
 */
using AtomicEntities.GameEntity.Core;
using AtomicEntities.PlayerContext.Core;
using Solbetor.ExtCamera;
using UnityEngine;

namespace AtomicEntities.PlayerContext.Elements
{
    public sealed class SpawnGameEntityInstaller : ScenePlayerContextInstaller
    {
        [SerializeField] private SceneGameEntity _prefabGameEntity;
        [SerializeField] private YuCaCameraManager _prefabCameraManager;
        public override void Install(IPlayerContext context)
        {
            context.AddGameEntity(SpawnGameEntityUseCase.SpawnGameEntity(
                _prefabGameEntity));
            // The camera manager is parented under this installer, not under the gameplay
            // container that holds the entity.
            context.AddCameraManager(SpawnGameEntityUseCase.SpawnCameraManager(
                _prefabCameraManager, transform));
        }
    }
}
