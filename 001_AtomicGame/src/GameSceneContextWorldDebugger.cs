/*
 * Scene component that forwards spawn and despawn requests to the GameContextUseCase extensions on
 * the referenced scene context. Despawning takes the entity behind a view, and the despawn result
 * is discarded.
 */
using UnityEngine;

namespace Atomic.Game
{
    public class GameSceneContextWorldDebugger : MonoBehaviour
    {
        [SerializeField]
        private GameSceneContext _gameContext;

        public void SpawnEntityInWorld(GameEntityFactory factory, Vector3 position, Quaternion rotation)
        {
            _gameContext.SpawnEntityInWorld(factory, position, rotation);
        }

        public void DespawnEntityInWorld(GameEntityView entityView)
        {
            _gameContext.DespawnEntityInWorld(entityView.Entity);
        }
    }
}
