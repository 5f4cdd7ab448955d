/*
 * Marks the entity as selectable and gives it selected and deselected commands. Each command
 * receives the selecting entity, and SelectorUseCase invokes them.
 */
namespace Atomic.Game
{
    using UnityEngine;

    public class SelectableInstaller : GameSceneEntityInstaller
    {
        [SerializeField] private Collider _collider;

        public override void Install(IGameEntity entity)
        {
            GameEntityAPI.AddSelectableTag(entity);
            GameEntityAPI.AddSelectedCommand(entity, new Elements.Command<IGameEntity>());
            GameEntityAPI.AddDeselectedCommand(entity, new Elements.Command<IGameEntity>());
        }
    }
}
