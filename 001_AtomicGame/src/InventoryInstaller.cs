/*
 * Registers the inventory scene entity assigned in the inspector as the entity's inventory value,
 * with no further wiring.
 */
namespace Atomic.Game
{
    using System;
    using Elements;
    using UnityEngine;

    [Serializable]
    public sealed class InventoryInstaller : IGameEntityInstaller
    {
        [SerializeField] private GameInventorySceneEntity _inventory;
        public void Install(IGameEntity entity)
        {
            GameEntityAPI.AddInventory(entity, _inventory);
        }
    }
}
