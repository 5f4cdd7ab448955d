namespace Atomic.Game
{
    using UnityEngine;

    public static class SelectorUseCase
    {
        /// <summary>
        /// Ignores colliders that do not belong to a selectable entity, so only such targets set
        /// the active selection.
        /// </summary>
        public static void SelectedFromGameEntity(this Collider col, IGameEntity from)
        {
            if (GameEntityUseCase.TryGameEntity(col, out var entity) && GameEntityAPI.HasSelectableTag(entity))
            {
                GameEntityAPI.GetSelectorActive(from).Value = entity;
                GameEntityAPI.GetSelectedCommand(entity).Invoke(from);
            }
        }

        public static void DeselectedFromGameEntity(this Collider col, IGameEntity from)
        {
            if (GameEntityUseCase.TryGameEntity(col, out var entity) && GameEntityAPI.HasSelectableTag(entity))
            {
                // Clears the active selection, if it is this target, after notifying the target,
                // so handlers can still read it during the deselect.
                GameEntityAPI.GetDeselectedCommand(entity).Invoke(from);
                if (GameEntityAPI.GetSelectorActive(from).Value == entity)
                    GameEntityAPI.GetSelectorActive(from).Value = null;
            }
        }
    }
}
