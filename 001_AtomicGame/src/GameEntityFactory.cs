/*
 * Base factory asset for game entities. Create builds a GameEntity named after the asset, records
 * that name as the entity's world type, and then calls Install with the context taken from the
 * args. Subclasses add their data by overriding Install. The base Install sets an update priority
 * only when one is configured.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public abstract class GameEntityFactory 
        : EntityFactory<IGameEntity, Args<IGameContext>>
    {
        // Publics
        public string EntityType => name;

        // Members
        [SerializeField] private Optional<EntityUpdatePriority> _updatePriority;

        // Methods
        protected override void OnValidate()
        {
            base.OnValidate();
            // Runs Reset on every inspector validation, not only when the component is reset.
            Reset();
        }

        protected override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Sealed, so every entity from any subclass gets the same name and type step; subclasses
        /// can customise only through Install.
        /// </summary>
        protected sealed override IGameEntity Create(int tagCapacity, int valueCapacity,
            int behaviourCapacity, Entity.Settings settings, Args<IGameContext> gameContext)
        {
            var entity = new GameEntity(EntityType, tagCapacity, 
                valueCapacity, behaviourCapacity);
            // GameEntityWorldView reads this value back as the key for choosing the entity's view.
            entity.AddWorldEntityType(new ReactiveVariable<string>(EntityType));
            Install(entity, gameContext.value);
            return entity;
        }

        protected virtual void Install(IGameEntity entity, IGameContext gameContext)
        {
            // When the option is inactive, the entity gets no update priority value at all.
            if (_updatePriority.Active)
                entity.AddWorldEntityUpdatePriority(new ReactiveVariable<EntityUpdatePriority>(
                    _updatePriority.Value));
        }
    }
}
