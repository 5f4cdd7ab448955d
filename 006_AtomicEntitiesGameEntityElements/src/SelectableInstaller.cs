/*
 * Ensures the entity has a transform, using this component's own if one is missing. It creates the
 * selected flag that Selectable.Init reads, then adds the serialized Selectable as both element
 * and behaviour.
 */
using Atomic.Elements;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class SelectableInstaller : Core.SceneGameEntityInstaller
    {
        [SerializeField] Selectable _selectable;
        
        public override void Install(Core.IGameEntity entity)
        {
            if (!entity.HasTransform())
                entity.AddTransform(transform);
            
            entity.AddSelectableSelected(new ReactiveVariable<bool>());
            
            entity.AddSelectable(_selectable);
            entity.AddBehaviour(_selectable);
        }
    }
}
