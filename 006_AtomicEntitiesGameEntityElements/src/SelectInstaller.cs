/*
 * Adds the serialized Select as both the entity's select element and a behaviour, so it gets
 * lifecycle callbacks.
 */
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class SelectInstaller : Core.SceneGameEntityInstaller
    {
        [SerializeField] Select _select;
        
        public override void Install(Core.IGameEntity entity)
        {
            entity.AddSelect(_select);
            entity.AddBehaviour(_select);
        }
    }
}
