/*
 * When a collider whose GameObject carries the configured tag enters the entity's trigger, a
 * game-over event is published. Other tags do nothing.
 */
namespace Atomic.Game
{
    using UnityEngine;
    using Solbetor.Editors;

    public sealed class GameOverZoneSceneInstaller : GameSceneEntityInstaller
    {
        [SerializeField, YuEdUnityTag] private string _enterPlayerTag = "Player";

        public override void Install(IGameEntity entity)
        {
            // The entity must already have a trigger enter command before Install runs.
            GameEntityAPI.GetTriggerEnterCommand(entity).AddAction(col =>
            {
                if (col.gameObject.CompareTag(_enterPlayerTag))
                {
                    GameOverZoneEventBus.Publish();
                }
            });
        }
    }
}
