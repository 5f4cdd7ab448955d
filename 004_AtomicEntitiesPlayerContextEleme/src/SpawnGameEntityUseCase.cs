/*
 * Spawns the player entity at the first scene spawn point under the gameplay container and tags
 * it, and instantiates a camera manager under a given parent. Both go through
 * TaltaLorDi.Instantiate.
 */
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Solbetor.Core;
using Solbetor.GameFlow;
using Solbetor.ExtCamera;
using UnityEngine;

namespace AtomicEntities.PlayerContext.Elements
{
    public static class SpawnGameEntityUseCase
    {
        public static IGameEntity SpawnGameEntity(SceneGameEntity prefabGameEntity)
        {
            Transform spawnParent = TaltaLorSingletonBase<YuGfGamePlayContainer>.Instance.transform;
            TaltaLorSpawnPoints spawnPoint = TaltaLorSingletonBase<TaltaLorSpawnPoints>.Instance;
            // Uses only the first spawn point, so the scene needs at least one.
            SceneGameEntity spawnGameEntity = TaltaLorDi.Instantiate(
                prefabGameEntity,
                spawnPoint.SpawnPoints[0].position,
                spawnPoint.SpawnPoints[0].rotation,
                spawnParent,
                TaltaLorInstantiateMode.None);
            spawnGameEntity.TryInstallIfParentNotActiveInHierarchy(spawnParent);
            // The tag is set on the GameObject of the entity's transform, so lookups by tag find
            // the player.
            spawnGameEntity.GetTransform().gameObject.tag = "Player";
            return spawnGameEntity;
        }
        public static YuCaCameraManager SpawnCameraManager(
            YuCaCameraManager prefabCameraManager, Transform parent)
        {
            return TaltaLorDi.Instantiate(prefabCameraManager, parent, TaltaLorInstantiateMode.None);
        }
    }
}
